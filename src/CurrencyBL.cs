/*
 * Passes currency reads and writes from callers to DAL.CurrencyDL. GetAll and GetByID return the
 * data layer's result and rethrow any exception it raises. CurrencyOperations instead turns a
 * failure into a returned error message rather than an exception.
 */
using System;
using System.Collections.Generic;

namespace BLL
{
    public class CurrencyBL
    {
        WebHelperBL webHelper = new WebHelperBL();
        string ErrorMessage = "";
        string ErrorType = "";

        public List<BOL.Currency> GetAll()
        {
            List<BOL.Currency> _lst = new List<BOL.Currency>();
            try
            {
                _lst = DAL.CurrencyDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }

        public BOL.Currency GetByID(string CurrencyCode)
        {
            BOL.Currency _entity = new BOL.Currency();
            try
            {
                _entity = DAL.CurrencyDL.GetByID(CurrencyCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _entity;
        }


        /// <summary>
        /// Op is handed unchanged to CurrencyDL.CurrencyOperations, and the currency gets no checks
        /// here.
        /// </summary>
        public BOL.ResponseMessage CurrencyOperations(BOL.Currency currency, string Op)
        {
            BOL.ResponseMessage msg = new BOL.ResponseMessage();
            try
            {
                msg = DAL.CurrencyDL.CurrencyOperations(currency, Op);
                // Set only on the path where the data-layer call returned without throwing.
                msg._ClearFields = true;
            }
            catch (Exception ex)
            {
                var errMsg = "Error while saving data to the database: " + ex.Message;
                // The exception text is added to a fixed prefix and passed to
                // webHelper.SetFeedbackMessages with "Error" and false. Its result is returned in
                // place of msg.
                return webHelper.SetFeedbackMessages(errMsg, "Error", false);
            }
            return msg;
        }
        
    }
}
