/*
 * Builds ResponseMessage feedback objects for the other business classes, filling in the
 * notification plugin that the data layer reports as active.
 */
using BOL;
using DAL;
using System;

namespace BLL
{
    public class WebHelperBL
    {
        public string GetActiveNotificationPlugin()
        {
            try
            {
                return WebHelperDL.GetActiveNotificationPlugin();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Queries the active plugin anew on every call, so each response costs one data-layer
        /// read, and any exception there reaches the caller.
        /// </summary>
        public ResponseMessage SetFeedbackMessages(string message, string message_type, bool clear_fields)
        {
            return new ResponseMessage
            {
                _Message = message,
                _MessageType = message_type,
                _NotificationPlugin = GetActiveNotificationPlugin(),
                _ClearFields = clear_fields
            };
        }
    }
}
