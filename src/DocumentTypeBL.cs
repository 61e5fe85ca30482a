/*
 * Reads document types and runs a write operation selected by Op through the static
 * DocumentTypeDL, in the same shape as CustomerBL. Read methods return data-layer results
 * unchanged and let failures propagate. DocumentTypeOperations converts any exception into an
 * error ResponseMessage via WebHelperBL.
 */
using System;
using System.Collections.Generic;
using BOL;
using DAL;

namespace BLL
{
    public class DocumentTypeBL
    {
        WebHelperBL webHelper = new WebHelperBL();
        string ErrorMessage = "";
        string ErrorType = "";

        public List<DocumentType> GetAll()
        {
            List<DocumentType> lst = new List<DocumentType>();

            try
            {
                lst = DocumentTypeDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public DocumentType GetByID(long DocumentTypeID)
        {
            DocumentType aObj = new DocumentType();

            try
            {
                aObj = DocumentTypeDL.GetByID(DocumentTypeID);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return aObj;
        }

        #region DocumentType CRUD Operations

        public ResponseMessage DocumentTypeOperations(DocumentType documentType, string Op)
        {
            ResponseMessage responseMessage = new ResponseMessage();

            try
            {
                responseMessage = DocumentTypeDL.DocumentTypeOperations(documentType, Op);
                // A successful save tells the caller to clear its fields; a failed save returns
                // clear_fields as false, so the entered values remain.
                responseMessage._ClearFields = true;
            }
            catch (Exception ex)
            {
                string msg = "Error while saving data to the database: " + ex.Message;
                // The message keeps the exception text after a fixed prefix, and the active
                // notification plugin is looked up while building it.
                return webHelper.SetFeedbackMessages(msg, "Error", false);
            }

            return responseMessage;
        }

        #endregion
    }
}
