/*
 * Reads the active notification plugin; if several are active, the alphabetically first wins.
 */
using System.Linq;

namespace DAL
{
    public static class WebHelperDL
    {
        public static string GetActiveNotificationPlugin()
        {
            return DbHelper.Query("SELECT plugin_name FROM notification_plugin WHERE is_active ORDER BY plugin_name LIMIT 1", r => r.GetString(0)).FirstOrDefault();
        }
    }
}
