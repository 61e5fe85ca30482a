/*
 * Validates and saves deposits, and reads them with their detail rows. DepositOperations runs
 * ValidateEntity, which checks the user, then the account, then prunes the detail rows, before
 * handing the deposit to DAL.DepositDL. Validation and data-layer failures report back through the
 * shared feedback field, which the validators overwrite and DepositOperations returns.
 * GetAllDeposits loads every deposit, then queries the detail rows of each one in turn through
 * DepositDetailBL.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class DepositBL
    {
        /// <summary>
        /// Shared between DepositOperations and the validators: a validator that fails writes its
        /// message here, and DepositOperations returns whatever this holds.
        /// </summary>
        protected BOL.Feedback feedback;
        WebHelperBL webHelper = new WebHelperBL();
        public DepositBL()
        {
            feedback = new BOL.Feedback();
        }

        public List<BOL.Deposit> GetAll()
        {
            List<BOL.Deposit> _lst = new List<BOL.Deposit>();
            try
            {
                _lst = DAL.DepositDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }

        public BOL.Deposit GetByID(long DepositID)
        {
            BOL.Deposit _entity = new BOL.Deposit();
            try
            {
                _entity = DAL.DepositDL.GetByID(DepositID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _entity;
        }

        public List<BOL.Deposit> GetAllDeposits()
        {
            List<BOL.Deposit> _lst = new List<BOL.Deposit>();
            try
            {
                _lst = GetAll();
                // Each deposit triggers its own DepositDetailBL query, so the number of data-layer
                // calls grows with the number of deposits.
                _lst.ForEach(deposit => {
                    deposit.DepositDetails = new DepositDetailBL().GetDepositDetailsByDepositID(deposit.DepositID).ToList() ?? new List<BOL.DepositDetail>();
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;

        }

        public BOL.Feedback DepositOperations(BOL.Deposit deposit, string Op)
        {

            try
            {
                // When this returns false, feedback already holds the failing validator's message.
                // When it throws (no CreatedBy or no details), the catch below sets the generic
                // failure message instead, so the thrown text never reaches the caller.
                if (ValidateEntity(deposit))
                {
                    feedback = DAL.DepositDL.DepositOperations(deposit, Op);
                    // A data-layer result that carries a message is returned as is. Only a silent
                    // failure (empty message and SuccessFlag false) is replaced with
                    // OperationFailedMsg, and a silent success passes through unchanged.
                    if (string.IsNullOrEmpty(feedback.ReturnMessage) || string.IsNullOrWhiteSpace(feedback.ReturnMessage))
                    {
                        if (!feedback.SuccessFlag) //Error has occurred
                        {
                            feedback = ShowMessage(false, BOL.FeedbackMessage.OperationFailedMsg
                                                            , BOL.MessageType.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text is dropped here; the caller only sees OperationFailedMsg.
                feedback = ShowMessage(false, BOL.FeedbackMessage.OperationFailedMsg
                                                                    , BOL.MessageType.Error);
            }
            return feedback;
        }

        #region Supportive methods
        private bool ValidateEntity(BOL.Deposit entity)
        {
            //Required field validations
            bool isValid = true;
            // Checks run in order: user, then account, then detail rows, and the first failure
            // stops the later ones.
            if (entity.CreatedBy == null)
            {
                throw new Exception("Deposits must be associated with the user taking the action!");
            }
            isValid = ValidateCommon(entity);
            if (isValid == false)
            {
                return isValid;
            }

            //Details must have data
            if (entity.DepositDetails.Count > 0)
            {
                isValid = ValidateDetails(entity);
                return isValid;
            }
            else
            {
                throw new Exception("Deposits must be associated with details!");
            }

        }
        bool ValidateCommon(BOL.Deposit entity)
        {
            bool result = true;
            // AccountNo counts as missing when it converts to an empty string or equals "0" or
            // "-1"; feedback then gets the error message.
            if (string.IsNullOrEmpty(Convert.ToString(entity.AccountNo)) ||
                        entity.AccountNo.Equals("0") || entity.AccountNo.Equals("-1"))
            {
                feedback = ShowMessage(false,"Fadlan dooro akoonka lacagta la dhigaayo!", BOL.MessageType.Error);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Prunes entity.DepositDetails in place, so the caller's list loses the removed rows even
        /// if the save later fails. Example: three rows, one with currency "-1", one with amount 0
        /// and one valid, leave one row, and validation passes. If every row is removed, the error
        /// feedback is set and false is returned. A null CurrencyCode or AmountInWords makes Trim
        /// throw, which DepositOperations reports as a failed operation.
        /// </summary>
        bool ValidateDetails(BOL.Deposit entity)
        {
            //Remove details with no data or item found
            entity.DepositDetails.RemoveAll(o =>
                                    o.CurrencyCode.Trim() == "" ||
                                    o.CurrencyCode.Trim() == string.Empty ||
                                    o.CurrencyCode.Trim().Equals("0") || o.CurrencyCode.Trim().Equals("-1")
                                );
            entity.DepositDetails.RemoveAll(o =>
                                    o.Amount == 0 ||
                                    o.Amount < 0
                                );
            entity.DepositDetails.RemoveAll(o =>
                                    o.AmountInWords.Trim() == "" ||
                                    o.AmountInWords.Trim() == string.Empty
                                );

            //Amount is required field
            bool result = entity.DepositDetails.Count() > 0;
            if(result == false)
            {
                feedback = ShowMessage(false,"Waan ka xunnahay lacag dhigashadu waa inay row lahaataa!", BOL.MessageType.Error);
            }
            return result;
        }
        /// <summary>
        /// Builds a new Feedback on each call; PluginName falls back to Sweetalert when the new
        /// object has none.
        /// </summary>
        private BOL.Feedback ShowMessage(bool SuccessFlag, string MessageToShow, BOL.MessageType MessageType)
        {
            BOL.Feedback feedback = new BOL.Feedback();
            feedback.SuccessFlag = SuccessFlag;
            feedback.ReturnMessage = MessageToShow;
            feedback.MessageType = MessageType.ToString();
            feedback.PluginName = feedback.PluginName == null ? 
                                            BOL.NotificationPlugin.Sweetalert.ToString() : feedback.PluginName;
            return feedback;
        }
        #endregion

        #region Reports
        /// <summary>
        /// The nullable dates and account are passed unchanged to DepositDL.GetDepositStatement,
        /// and its list is returned; exceptions are rethrown.
        /// </summary>
        public List<BOL.DepositStatementViewModel> GetDepositStatement(DateTime? StartDate, DateTime? EndDate, long? AccountNo = null)
        {
            List<BOL.DepositStatementViewModel> _lst = new List<BOL.DepositStatementViewModel>();
            try
            {
                _lst = DAL.DepositDL.GetDepositStatement(StartDate, EndDate, AccountNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }
        #endregion
    }
}
