/*
 * Lists users with their stored passwords and appends one login_event row per login or logout.
 */
using System.Collections.Generic;
using BOL;

namespace DAL
{
    /// <summary>
    /// Users are rows that an administrator inserts into the users table.
    /// </summary>
    public static class UserDL
    {
        public static List<User> GetAll()
        {
            return DbHelper.Query("SELECT user_id, username, password, user_status FROM users ORDER BY user_id",
                r => new User { UserID = r.GetString(0), Username = r.GetString(1), Password = r.GetString(2), UserStatus = r.GetString(3) });
        }

        /// <summary>
        /// Writes one row per call with the action text as given, so a login and a logout make two
        /// rows.
        /// </summary>
        public static void SaveLoginLogoutEvents(string UserID, string IPAddress, string Action)
        {
            using (var connection = DbHelper.OpenConnection())
            {
                DbHelper.Execute(connection, null, "INSERT INTO login_event (user_id, ip_address, action) VALUES ($1, $2, $3)", UserID, IPAddress, Action);
            }
        }
    }
}
