/*
 * Exposes customer and account reads plus a write operation selected by Op, each forwarded to the
 * static CustomerDL. Read methods return the data-layer result unchanged and let its exceptions
 * reach the caller. CustomerOperations instead turns any failure into an error ResponseMessage
 * built by WebHelperBL. GetAllCustomersWithDocument combines this class with CustomerDocumentBL to
 * attach each customer's newest active document.
 */
using BOL;
using DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class CustomerBL
    {
        WebHelperBL webHelper = new WebHelperBL();

        public List<Customer> GetAll()
        {
            List<Customer> lst = new List<Customer>();

            try
            {
                lst = CustomerDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public Customer GetByID(long CustomerID)
        {
            Customer aObj = new Customer();

            try
            {
                aObj = CustomerDL.GetByID(CustomerID);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return aObj;
        }

        /// <summary>
        /// Loads all customers, then runs one document query per customer. A customer with no
        /// document whose IsActive is "Y" ends up with null DocumentDetails.
        /// </summary>
        public List<Customer> GetAllCustomersWithDocument()
        {
            List<Customer> lst = new List<Customer>();

            try
            {
                lst = CustomerDL.GetAll();

                lst.ForEach(delegate(Customer customer)
                {
                    // Example: documents with IsActive "Y", "N", "Y" reduce to the two active
                    // ones, and the one with the later CreatedDate is kept.
                    customer.DocumentDetails = new CustomerDocumentBL().GetDocumentsByCustomer(customer.CustomerID).Where(x => x.IsActive == "Y").OrderByDescending(x => x.CreatedDate).FirstOrDefault();
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public List<object> GetAllAccountsWithBalance()
        {
            List<object> lst = new List<object>();

            try
            {
                lst = CustomerDL.GetAllAccountsWithBalance();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public object GetAccountBalanceByAccountNo(long AccountNo)
        {
            object aObj = new object();

            try
            {
                aObj = CustomerDL.GetAccountBalanceByAccountNo(AccountNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return aObj;
        }

        #region Customer CRUD Operations

        public ResponseMessage CustomerOperations(Customer customer, string Op)
        {
            ResponseMessage responseMessage = new ResponseMessage();

            try
            {
                responseMessage = CustomerDL.CustomerOperations(customer, Op);
                // On success the caller is told to clear its form fields; the catch path passes
                // false instead, so entered values stay after a failed save.
                responseMessage._ClearFields = true;
            }
            catch (Exception ex)
            {
                string msg = "Error while saving data to the database: " + ex.Message;
                // Building this response itself queries the active notification plugin, so a
                // failure there is not caught here and reaches the caller.
                return webHelper.SetFeedbackMessages(msg, "Error", false);
            }

            return responseMessage;
        }

        #endregion
    }
}
