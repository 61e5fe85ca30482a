/*
 * Validates, balance-checks and saves transfers between two accounts, and reads them with their
 * detail rows. TransferOperations first runs ValidateEntity, whose checks return false with a
 * message in the shared feedback field rather than throwing. It then reads the FromAccount balance
 * through CustomerBL and compares the per-currency totals of the remaining rows against it. Only
 * after that does it hand the transfer to DAL.TransferDL. Any exception on the way becomes an
 * error feedback carrying the exception's message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class TransferBL
    {
        /// <summary>
        /// Written by the validators and by TransferOperations, then returned by TransferOperations
        /// as its result.
        /// </summary>
        protected BOL.Feedback feedback;
        WebHelperBL webHelper = new WebHelperBL();
        public TransferBL()
        {
            feedback = new BOL.Feedback();
        }

        public List<BOL.Transfer> GetAll()
        {
            List<BOL.Transfer> _lst = new List<BOL.Transfer>();
            try
            {
                _lst = DAL.TransferDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }

        public BOL.Transfer GetByID(long TransferID)
        {
            BOL.Transfer _entity = new BOL.Transfer();
            try
            {
                _entity = DAL.TransferDL.GetByID(TransferID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _entity;
        }

        /// <summary>
        /// Loads every transfer and fills TransferDetails with one TransferDetailBL query per
        /// transfer.
        /// </summary>
        public List<BOL.Transfer> GetAllWithdrawals()
        {
            List<BOL.Transfer> _lst = new List<BOL.Transfer>();
            try
            {
                _lst = GetAll();
                _lst.ForEach(transfer => {
                    transfer.TransferDetails = new TransferDetailBL().GetTransferDetailsByTransferID(transfer.TransferID).ToList() ?? new List<BOL.TransferDetail>();
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;

        }

        public BOL.Feedback TransferOperations(BOL.Transfer transfer, string Op)
        {

            try
            {
                // A false result means feedback already holds the failing check's message, which
                // is returned unchanged. The balance is read only after validation has pruned the
                // detail rows.
                if (ValidateEntity(transfer))
                {
                    //Validate ammount of transfer
                    object response=new CustomerBL().GetAccountBalanceByAccountNo(transfer.FromAccount);

                    // The balance comes back as an untyped object, so AmountInUSD and AmountInZAR
                    // are read by property name. A missing name makes First throw, which the catch
                    // turns into an error feedback.
                    Type objectType = response.GetType();
                     var balInUSD = System.Convert.ToDecimal(objectType.GetProperties().First(x => x.Name == "AmountInUSD").GetValue(response));
                    var balInZAR = System.Convert.ToDecimal(objectType.GetProperties().First(x => x.Name == "AmountInZAR").GetValue(response));

                    decimal AmountToTransferInUSD = 0;
                    decimal AmountToTransferInZAR = 0;
                    // The amounts of the rows in one currency are added up.
                    transfer.TransferDetails.ForEach(t => {

                        // Codes are compared after Trim and case-sensitively, and only USD and ZAR
                        // rows are counted; any other code adds nothing. Example: USD 50, USD 30
                        // and ZAR 100 give totals of 80 USD and 100 ZAR.
                        if (t.CurrencyCode.Trim() == "USD")
                        {
                            AmountToTransferInUSD += t.Amount;
                        }
                        else if (t.CurrencyCode.Trim() == "ZAR")
                        {
                            AmountToTransferInZAR += t.Amount;
                        }

                    });

                   
                    // Both totals at zero, as when every row uses another currency, stops here
                    // with ZeroWithdrawalMsg before the data layer is called.
                    if (AmountToTransferInUSD == 0 && AmountToTransferInZAR == 0)
                    {
                        var MessageToShow = BOL.FeedbackMessage.ZeroWithdrawalMsg;
                        feedback = new BOL.Feedback().SetFeedback(false, MessageToShow, BOL.MessageType.Error, BOL.NotificationPlugin.Sweetalert);
                        return feedback;
                    }
                    else if (AmountToTransferInUSD > balInUSD || AmountToTransferInZAR > balInZAR)
                    {
                        // Each currency is checked against its own balance, and the test is
                        // strictly greater. With a USD balance of 70, the 80 USD example fails
                        // here even when the ZAR total is covered; a total equal to the balance
                        // passes.
                        var MessageToShow = BOL.FeedbackMessage.InsuficientAmountToTransferMsg;
                        feedback = new BOL.Feedback().SetFeedback(false, MessageToShow, BOL.MessageType.Error, BOL.NotificationPlugin.Sweetalert);
                        return feedback;
                    }

                    // Reached only when validation passed and both totals fit their balances.
                    feedback = DAL.TransferDL.TransferOperations(transfer, Op);
                    // Only an empty message with SuccessFlag false counts as a silent failure; a
                    // result that carries its own message is passed through.
                    if (string.IsNullOrEmpty(feedback.ReturnMessage) || string.IsNullOrWhiteSpace(feedback.ReturnMessage))
                    {
                        if (!feedback.SuccessFlag)
                        {
                            // Here the data layer's Feedback object is modified in place rather
                            // than replaced, so any other fields it set are kept.
                            feedback.SuccessFlag = false;
                            feedback.ReturnMessage = BOL.FeedbackMessage.OperationFailedMsg;
                            feedback.MessageType = BOL.MessageType.Error.ToString();
                            feedback.PluginName = feedback.PluginName == null ?
                                                            BOL.NotificationPlugin.Sweetalert.ToString() : feedback.PluginName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception's text is included in the message the caller sees.
                var errMsg = "Error while saving data to the database: " + ex.Message;
                feedback = ShowMessage(false, errMsg, BOL.MessageType.Error);
            }
            return feedback;
        }

        #region Supportive methods
        /// <summary>
        /// A missing CreatedBy or missing details fail validation with their own message.
        /// </summary>
        private bool ValidateEntity(BOL.Transfer entity)
        {
            //Required field validations
            bool isValid = true;
            // Checks run in order: user, then accounts, then detail rows. The first stage that
            // fails returns false, with its message in feedback.
            if (entity.CreatedBy == null)
            {
                feedback = ShowMessage(false, "Transfers must be associated with the user taking the action!", BOL.MessageType.Error);
                return false;
            }
            isValid = ValidateCommon(entity);
            if (isValid == false)
            {
                return isValid;
            }

            //Details must have data
            if (entity.TransferDetails.Count > 0)
            {
                isValid = ValidateDetails(entity);
                return isValid;
            }
            else
            {
                feedback = ShowMessage(false, "Transfers must be associated with details!", BOL.MessageType.Error);
                isValid = false;
            }
            return isValid;
        }
        /// <summary>
        /// All three checks always run, and each failure overwrites feedback. When several fail,
        /// the caller sees the last failure's message, for example the same-account message when
        /// both accounts are missing and compare equal.
        /// </summary>
        bool ValidateCommon(BOL.Transfer entity)
        {
            bool result = true;
            if (string.IsNullOrEmpty(Convert.ToString(entity.FromAccount)) ||
                        entity.FromAccount.Equals("0") || entity.FromAccount.Equals("-1"))
            {
                feedback = ShowMessage(false, "Fadlan dooro akoonka lacagta laga saaraayo!", BOL.MessageType.Error);
                result = false;
            }
            if (string.IsNullOrEmpty(Convert.ToString(entity.ToAccount)) ||
                       entity.ToAccount.Equals("0") || entity.ToAccount.Equals("-1"))
            {
                feedback = ShowMessage(false, "Fadlan dooro akoonka lacagta loo wareejinaayo!", BOL.MessageType.Error);
                result = false;
            }
            if (entity.FromAccount == entity.ToAccount)
            {
                feedback = ShowMessage(false, "Waan ka xunnahay, Akoonka lacagta laga saarayo iyo akoonka loo wareejinaayo isku mid ma noqon karaan!", BOL.MessageType.Error);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Removes rows from entity.TransferDetails in place: those with a blank, "0" or "-1"
        /// currency, an amount of zero or less, or a blank AmountInWords. The balance totals in
        /// TransferOperations therefore see only the rows that remain. A null CurrencyCode or
        /// AmountInWords makes Trim throw, which TransferOperations reports with the exception's
        /// message.
        /// </summary>
        bool ValidateDetails(BOL.Transfer entity)
        {
            //Remove details with no data or item found
            entity.TransferDetails.RemoveAll(o =>
                                    o.CurrencyCode.Trim() == "" ||
                                    o.CurrencyCode.Trim() == string.Empty ||
                                    o.CurrencyCode.Trim().Equals("0") || o.CurrencyCode.Trim().Equals("-1")
                                );
            entity.TransferDetails.RemoveAll(o =>
                                    o.Amount == 0 ||
                                    o.Amount < 0
                                );
            entity.TransferDetails.RemoveAll(o =>
                                    o.AmountInWords.Trim() == "" ||
                                    o.AmountInWords.Trim() == string.Empty
                                );

            //Amount is required field
            bool result = entity.TransferDetails.Count() > 0;
            // When every row has been removed, feedback gets the error message and false is
            // returned.
            if (result == false)
            {
                feedback = ShowMessage(false, "Waan ka xunnahay lacag wareejintu waa inay lahaataa row!", BOL.MessageType.Error);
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
    }
}
