/*
 * Reads daily postings and their detail rows, previews balances, and closes a daily journal once
 * the posting passes validation. CloseDailyJournal runs ValidateEntity, which calls ValidateCommon
 * and then ValidateDetails. These report problems either by writing the shared feedback field,
 * which CloseDailyJournal returns, or by throwing, which CloseDailyJournal turns into error
 * feedback. The close itself is done by DailyPostingDL and is attempted only when no stored
 * posting already carries the JournalID.
 */
using BOL;
using DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class DailyPostingBL
    {
        WebHelperBL webHelper = new WebHelperBL();
        /// <summary>
        /// Shared result slot: validators write their errors here and CloseDailyJournal returns
        /// whatever it holds last, so one instance carries this value from call to call.
        /// </summary>
        protected Feedback feedback;

        public DailyPostingBL()
        {
            feedback = new Feedback();
        }

        public List<DailyPosting> GetAll()
        {
            List<DailyPosting> lst = new List<DailyPosting>();

            try
            {
                lst = DailyPostingDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public DailyPosting GetByID(long PostingID)
        {
            DailyPosting aObj = new DailyPosting();

            try
            {
                aObj = DailyPostingDL.GetByID(PostingID);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return aObj;
        }

        /// <summary>
        /// Issues one detail query per posting, so the cost grows with the number of postings.
        /// </summary>
        public List<DailyPosting> GetAllDailyPostingsWithDetails()
        {
            List<DailyPosting> lst = new List<DailyPosting>();

            try
            {
                lst = GetAll();
                var dpdBL = new DailyPostingDetailBL();

                lst.ForEach(delegate (DailyPosting posting)
                {
                    posting.DailyPostingDetails = dpdBL.GetPostingDetailsByPostingID(posting.PostingID).ToList();

                    if (posting.DailyPostingDetails == null)
                        posting.DailyPostingDetails = new List<DailyPostingDetail>();
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public List<object> PreviewBalancesBeforeJournalClosing()
        {
            List<object> lst = new List<object>();

            try
            {
                lst = DailyPostingDL.PreviewBalancesBeforeJournalClosing();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public Feedback CloseDailyJournal(DailyPosting dailyPosting)
        {
            try
            {
                if (ValidateEntity(dailyPosting))
                {
                    // Loads every posting and matches JournalID in memory; any match means this
                    // journal was closed earlier.
                    var itemStatus = new DailyPostingBL().GetAll().Where(j => j.JournalID.Equals(dailyPosting.JournalID)).FirstOrDefault();

                    if (itemStatus != null)
                    {
                        string displayMsg = FeedbackMessage.JournalAlreadyClosedMsg;
                        return feedback = new Feedback().SetFeedback(false, displayMsg, MessageType.Error, NotificationPlugin.ToastR);

                    }

                    feedback = DailyPostingDL.CloseDailyJournal(dailyPosting);
                    // Keeps the data layer's own failure text when it has one, and substitutes the
                    // generic failed-operation message only when that text is blank.
                    if (!feedback.SuccessFlag && string.IsNullOrWhiteSpace(feedback.ReturnMessage))
                    {
                        string resMessage = FeedbackMessage.OperationFailedMsg;
                        feedback = new Feedback().SetFeedback(false, resMessage, MessageType.Error, NotificationPlugin.ToastR);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the validators, such as a missing PostedBy or an empty detail
                // list, end up here and come back as error feedback with the exception text
                // appended.
                string errMsg = "Error while saving data to the database: " + ex.Message;
                feedback = ShowMessage(false, errMsg, MessageType.Error);
            }

            return feedback;
        }

        /// <summary>
        /// The order matters: PostedBy is checked first and throws, the common fields come next,
        /// and the details last. A posting with zero detail rows throws rather than returning
        /// false.
        /// </summary>
        private bool ValidateEntity(DailyPosting entity)
        {
            bool isValid = true;

            if (entity.PostedBy == null)
                throw new Exception("Posting must be associated with the user taking the action!");

            isValid = ValidateCommon(entity);

            if (!isValid)
                return isValid;


            if (entity.DailyPostingDetails.Count > 0)
            {
                isValid = ValidateDetails(entity);

                return isValid;
            }


            throw new Exception("Daily Posting must be associated with details!");
        }

        private bool ValidateCommon(DailyPosting entity)
        {
            bool isValid = true;

            // A date counts as missing when its string form is null, empty or whitespace, or when
            // the value equals "0" or "-1".
            if (string.IsNullOrEmpty(Convert.ToString(entity.JournalDate)) || string.IsNullOrWhiteSpace(Convert.ToString(entity.JournalDate)) || entity.JournalDate.Equals("0") || entity.JournalDate.Equals("-1"))
            {
                feedback = ShowMessage(false, "Please choose Journal Date!", MessageType.Error);
                isValid = false;
            }


            // The null-conditional in the first test short-circuits a null JournalID, so the later
            // Trim calls never see null. Both checks always run, so when both fields are bad the
            // Journal ID message overwrites the date message.
            if (string.IsNullOrEmpty(entity.JournalID?.Trim()) || string.IsNullOrWhiteSpace(entity.JournalID.Trim()) || entity.JournalID.Trim().Equals("0") || entity.JournalID.Trim().Equals("-1"))
            {
                feedback = ShowMessage(false, "Please choose Journal ID!", MessageType.Error);
                isValid = false;
            }

            return isValid;
        }

        private bool ValidateDetails(DailyPosting entity)
        {
            // Drops rows whose trimmed CurrencyCode is blank, "0" or "-1" from the caller's own
            // list before counting. Example: codes "USD", " " and "-1" leave one row, which
            // passes.
            entity.DailyPostingDetails.RemoveAll(o => o.CurrencyCode.Trim() == "" || o.CurrencyCode.Trim() == string.Empty || o.CurrencyCode.Trim().Equals("0") || o.CurrencyCode.Trim().Equals("-1"));
            bool isValid = entity.DailyPostingDetails.Count() > 0;

            if (!isValid)
            {
                feedback = ShowMessage(false, "Waan ka xunnahay xisaab xirku waa inuu lahaadaa row!", MessageType.Error);
            }
            return isValid;
        }

        /// <summary>
        /// Builds a fresh Feedback rather than touching the field; callers assign the result to
        /// feedback themselves, and the plugin falls back to ToastR when none is set.
        /// </summary>
        private Feedback ShowMessage(bool SuccessFlag, string MessageToShow, MessageType MessageType)
        {
            Feedback feedback = new Feedback();

            feedback.SuccessFlag = SuccessFlag;
            feedback.ReturnMessage = MessageToShow;
            feedback.MessageType = Convert.ToString(MessageType);
            feedback.PluginName = feedback.PluginName == null ? Convert.ToString(NotificationPlugin.ToastR) : feedback.PluginName;

            return feedback;
        }
    }
}
