/*
 * Result objects and message texts that the data layer returns after a write. Feedback stores its
 * two enum values as their names. ResponseMessage is built by DbHelper.Response from a row count.
 * FeedbackMessage holds the texts that both kinds of result draw from.
 */
namespace BOL
{
    public enum MessageType { Success, Error }

    public enum NotificationPlugin { ToastR, Sweetalert }

    /// <summary>
    /// The result of a deposit, withdrawal, transfer or journal closing.
    /// </summary>
    public class Feedback
    {
        /// <summary>
        /// Stays false, with ReturnMessage null, on a Feedback that SetFeedback never filled; that
        /// is how a write that found no row is reported.
        /// </summary>
        public bool SuccessFlag { get; set; }
        public string ReturnMessage { get; set; }
        public string MessageType { get; set; }
        public string PluginName { get; set; }

        /// <summary>
        /// Stores each enum as its name, e.g. MessageType.Error becomes "Error". It returns the
        /// same instance, so new Feedback().SetFeedback(...) builds and fills a result in one
        /// expression.
        /// </summary>
        public Feedback SetFeedback(bool SuccessFlag, string ReturnMessage, MessageType MessageType, NotificationPlugin PluginName)
        {
            this.SuccessFlag = SuccessFlag;
            this.ReturnMessage = ReturnMessage;
            this.MessageType = MessageType.ToString();
            this.PluginName = PluginName.ToString();
            return this;
        }
    }

    /// <summary>
    /// The result of saving a currency, document type or customer.
    /// </summary>
    public class ResponseMessage
    {
        public string _Message { get; set; }
        public string _MessageType { get; set; }
        public string _NotificationPlugin { get; set; }
        public bool _ClearFields { get; set; }
    }

    public static class FeedbackMessage
    {
        /// <summary>
        /// These are static fields, not constants, so they can be reassigned at run time.
        /// DbHelper.SuccessMessage picks among the first three by operation name.
        /// </summary>
        public static string InsertSuccessMsg = "The record was saved.";
        public static string UpdateSuccessMsg = "The record was updated.";
        public static string DeleteSuccessMsg = "The record was deleted.";
        public static string JournalClosedMsg = "The daily journal was closed.";
        public static string JournalAlreadyClosedMsg = "This daily journal is already closed.";
        public static string OperationFailedMsg = "The operation failed: no record was found.";
        public static string ZeroWithdrawalMsg = "The amount must be greater than zero.";
        public static string InsuficientAmountToWithdrawMsg = "The account balance is too low for this withdrawal.";
        public static string InsuficientAmountToTransferMsg = "The account balance is too low for this transfer.";
        public static string InvalidUsername = "Unknown username.";
        public static string InvalidPassword = "Wrong password.";
        public static string DisabledUser = "This user is disabled.";
        public static string ErrorMsg = "An error occurred; please try again.";
    }
}
