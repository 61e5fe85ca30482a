/*
 * Validates, balance-checks and saves withdrawals from one account, and reads them with their
 * detail rows. WithdrawalOperations runs ValidateEntity, reads the account balance through
 * CustomerBL, and totals the rows per currency. Only then does it hand the withdrawal to
 * DAL.WithdrawalDL. Validation failures come back either as a message in the shared feedback field
 * or as a thrown exception, which the catch turns into an error feedback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class WithdrawalBL
    {
        /// <summary>
        /// Holds the result of WithdrawalOperations; ValidateCommon and ValidateDetails write their
        /// error messages here before returning false.
        /// </summary>
        protected BOL.Feedback feedback;
        WebHelperBL webHelper = new WebHelperBL();
        public WithdrawalBL()
        {
            feedback = new BOL.Feedback();
        }

        public List<BOL.Withdrawal> GetAll()
        {
            List<BOL.Withdrawal> _lst = new List<BOL.Withdrawal>();
            try
            {
                _lst = DAL.WithdrawalDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }

        public BOL.Withdrawal GetByID(long WithDrawalID)
        {
            BOL.Withdrawal _entity = new BOL.Withdrawal();
            try
            {
                _entity = DAL.WithdrawalDL.GetByID(WithDrawalID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _entity;
        }

        /// <summary>
        /// Loads every withdrawal and fills WithdrawalDetails with one WithdrawalDetailBL query per
        /// withdrawal.
        /// </summary>
        public List<BOL.Withdrawal> GetAllWithdrawals()
        {
            List<BOL.Withdrawal> _lst = new List<BOL.Withdrawal>();
            try
            {
                _lst = GetAll();
                _lst.ForEach(withdrawal => {
                    withdrawal.WithdrawalDetails = new WithdrawalDetailBL().GetWithdrawalDetailsByWithDrawalID(withdrawal.WithDrawalID).ToList() 
                                                    ?? new List<BOL.WithdrawalDetail>();
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;

        }

        public BOL.Feedback WithdrawalOperations(BOL.Withdrawal withdrawal, string Op)
        {

            try
            {
                // A false result returns feedback as the validators left it. The balance is read
                // only after validation has pruned the detail rows.
                if (ValidateEntity(withdrawal))
                {
                    //Validate ammount of withdrawal
                    object response=new CustomerBL().GetAccountBalanceByAccountNo(withdrawal.AccountNo);

                    // Balance fields are found by name through reflection; a missing name makes
                    // First throw, and that exception becomes the error feedback below.
                    Type objectType = response.GetType();
                    var balInUSD = System.Convert.ToDecimal(objectType.GetProperties().First(x => x.Name == "AmountInUSD").GetValue(response));
                    var balInZAR = System.Convert.ToDecimal(objectType.GetProperties().First(x => x.Name == "AmountInZAR").GetValue(response));

                    // Both totals start at zero and only USD and ZAR rows add to them.
                    decimal AmountToWithdrawInUSD = 0;
                    decimal AmountToWithdrawInZAR = 0;
                    // The amounts of the rows in one currency are added up.
                    withdrawal.WithdrawalDetails.ForEach(w => {

                        // Codes are compared after Trim and case-sensitively, so "usd" or any
                        // other code contributes nothing. Example: rows of USD 20, ZAR 40 and EUR
                        // 10 give totals of 20 USD and 40 ZAR.
                        if (w.CurrencyCode.Trim() == "USD")
                        {
                            AmountToWithdrawInUSD += w.Amount;
                        }
                        else if (w.CurrencyCode.Trim() == "ZAR")
                        {
                            AmountToWithdrawInZAR += w.Amount;
                        }

                    });

                   
                    // Both totals at zero, as when every row uses another currency, ends here with
                    // ZeroWithdrawalMsg and no data-layer call.
                    if (AmountToWithdrawInUSD == 0 && AmountToWithdrawInZAR == 0)
                    {
                        var MessageToShow = BOL.FeedbackMessage.ZeroWithdrawalMsg;
                        feedback = new BOL.Feedback().SetFeedback(false, MessageToShow, BOL.MessageType.Error, BOL.NotificationPlugin.Sweetalert);
                        return feedback;
                    }
                    else if (AmountToWithdrawInUSD > balInUSD || AmountToWithdrawInZAR > balInZAR)
                    {
                        // Reached when either total is strictly greater than its own balance.
                        // Example: with a balance of 100 USD, a total of 100 passes and 100.01
                        // fails.
                        var MessageToShow = BOL.FeedbackMessage.InsuficientAmountToWithdrawMsg;
                        feedback = new BOL.Feedback().SetFeedback(false, MessageToShow, BOL.MessageType.Error, BOL.NotificationPlugin.Sweetalert);
                        return feedback;
                    }

                    // Called only once validation and both balance checks have passed.
                    feedback = DAL.WithdrawalDL.WithdrawalOperations(withdrawal, Op);
                    if (string.IsNullOrEmpty(feedback.ReturnMessage) || string.IsNullOrWhiteSpace(feedback.ReturnMessage))
                    {
                        // A data-layer failure with no message is replaced by a new Feedback
                        // carrying OperationFailedMsg; a failure that has its own message is
                        // returned unchanged.
                        if (!feedback.SuccessFlag)
                        {
                            var MessageToShow = BOL.FeedbackMessage.OperationFailedMsg;
                            feedback = new BOL.Feedback().SetFeedback(false, MessageToShow, BOL.MessageType.Error, BOL.NotificationPlugin.Sweetalert);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the try, whether from the balance lookup, the reflection reads
                // or the data layer, reaches the caller as this prefixed message.
                var errMsg = "Error while saving data to the database: " + ex.Message;
                feedback = ShowMessage(false, errMsg, BOL.MessageType.Error);
            }
            return feedback;
        }

        #region Supportive methods
        /// <summary>
        /// A missing user or missing details throws here, and WithdrawalOperations returns that
        /// exception's message as an error.
        /// </summary>
        private bool ValidateEntity(BOL.Withdrawal entity)
        {
            //Required field validations
            bool isValid = true;
            if (entity.CreatedBy == null)
            {
                throw new Exception("Withdrawals must be associated with the user taking the action!");
            }
            // Runs only after the user check. A failed account check returns false before the
            // detail rows are examined.
            isValid = ValidateCommon(entity);
            if (isValid == false)
            {
                return isValid;
            }

            //Details must have data
            if (entity.WithdrawalDetails.Count > 0)
            {
                isValid = ValidateDetails(entity);
                return isValid;
            }
            else
            {
                throw new Exception("Withdrawals must be associated with details!");
            }

        }
        /// <summary>
        /// AccountNo counts as missing when it converts to an empty string or equals "0" or "-1";
        /// feedback then gets the error message.
        /// </summary>
        bool ValidateCommon(BOL.Withdrawal entity)
        {
            bool result = true;
            if (string.IsNullOrEmpty(Convert.ToString(entity.AccountNo)) ||
                        entity.AccountNo.Equals("0") || entity.AccountNo.Equals("-1"))
            {
                feedback = ShowMessage(false, "Fadlan dooro akoonka lacagta laga saaraayo!", BOL.MessageType.Error);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Removes rows from entity.WithdrawalDetails in place: those with a blank, "0" or "-1"
        /// currency, an amount of zero or less, or a blank AmountInWords. The balance totals later
        /// see only the remaining rows. A null CurrencyCode or AmountInWords makes Trim throw,
        /// which is reported through the catch in WithdrawalOperations.
        /// </summary>
        bool ValidateDetails(BOL.Withdrawal entity)
        {
            //Remove details with no data or item found
            entity.WithdrawalDetails.RemoveAll(o =>
                                    o.CurrencyCode.Trim() == "" ||
                                    o.CurrencyCode.Trim() == string.Empty ||
                                    o.CurrencyCode.Trim().Equals("0") || o.CurrencyCode.Trim().Equals("-1")
                                );
            entity.WithdrawalDetails.RemoveAll(o =>
                                    o.Amount == 0 ||
                                    o.Amount < 0
                                );
            entity.WithdrawalDetails.RemoveAll(o =>
                                    o.AmountInWords.Trim() == "" ||
                                    o.AmountInWords.Trim() == string.Empty
                                );

            //Amount is required field
            bool result = entity.WithdrawalDetails.Count() > 0;
            // If every row was removed, false is returned with the error message in feedback.
            if(result == false)
            {
                feedback = ShowMessage(false, "Waan ka xunnahay lacag qaadashadu waa inay lahaataa row!", BOL.MessageType.Error);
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
        /// The optional filters are passed unchanged to WithdrawalDL.GetWithdrawalStatement, and
        /// its list is returned; exceptions are rethrown.
        /// </summary>
        public List<BOL.WithdrawalStatementViewModel> GetWithdrawalStatement(DateTime? StartDate, DateTime? EndDate, long? AccountNo = null)
        {
            List<BOL.WithdrawalStatementViewModel> _lst = new List<BOL.WithdrawalStatementViewModel>();
            try
            {
                _lst = DAL.WithdrawalDL.GetWithdrawalStatement(StartDate, EndDate, AccountNo);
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
