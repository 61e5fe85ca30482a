/*
 * Forwards document reads to the static CustomerDocumentDL and returns its results unchanged,
 * letting any data-layer exception reach the caller. GetDocumentsByCustomer is what CustomerBL
 * uses to pick each customer's latest active document.
 */
using BOL;
using DAL;
using System;
using System.Collections.Generic;

namespace BLL
{
    public class CustomerDocumentBL
    {
        public List<CustomerDocument> GetAll()
        {
            List<CustomerDocument> lst = new List<CustomerDocument>();

            try
            {
                lst = CustomerDocumentDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public CustomerDocument GetByID(long CustomerID)
        {
            CustomerDocument aObj = new CustomerDocument();

            try
            {
                aObj = CustomerDocumentDL.GetByID(CustomerID);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return aObj;
        }

        /// <summary>
        /// Applies no filtering of its own; CustomerBL filters the result by IsActive and
        /// CreatedDate afterwards.
        /// </summary>
        public List<CustomerDocument> GetDocumentsByCustomer(long CustomerID)
        {
            List<CustomerDocument> lst = new List<CustomerDocument>();

            try
            {
                lst = CustomerDocumentDL.GetDocumentsByCustomer(CustomerID);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

    }
}
