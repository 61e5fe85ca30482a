/*
 * Loads users, looks them up, checks login credentials and records login and logout events through
 * the static UserDL. Lookups load the full user list and filter it in memory. Failure reasons are
 * left in the public msg property for the caller to read after a call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BOL;
using DAL;

namespace BLL
{
    public class UserBL
    {
        public string msg { get; set; }
        WebHelperBL webHelper = new WebHelperBL();
        string ErrorMessage = "";
        string ErrorType = "";
        public List<string> feedback = new List<string>();

        public List<User> GetAllUsers()
        {
            var lst = new List<User>();

            try
            {
                lst = UserDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lst;
        }

        public User GetByID(string UserID)
        {
            var aObj = new User();

            try
            {
                // Returns null when no user has this UserID, since FirstOrDefault replaces the
                // pre-built empty User.
                aObj = GetAllUsers().Where(u => u.UserID == UserID).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return aObj;
        }

        public User AuthenticateUser(string Username, string Password)
        {
            User user = null;

            try
            {
                // Checks run in order: unknown username, then an exact, case-sensitive password
                // comparison, then an "InActive" status. Each failure nulls the user and sets msg.
                // msg is not cleared on success, so it may still hold an earlier reason.
                user = GetAllUsers().Where(u => u.Username == Username).FirstOrDefault();

                if (user == null)
                    msg = FeedbackMessage.InvalidUsername;
                else if (!user.Password.Equals(Password))
                {
                    msg = FeedbackMessage.InvalidPassword;
                    user = null;
                }
                else if (user.UserStatus == "InActive")
                {
                    msg = FeedbackMessage.DisabledUser;
                    user = null;
                }
            }
            catch (Exception ex)
            {
                this.msg = FeedbackMessage.ErrorMsg;
                throw ex;
            }

            return user;
        }

        /// <summary>
        /// Unlike the other methods, this one does not let failures propagate: the caller gets
        /// false, and msg holds the generic error.
        /// </summary>
        public bool SaveLoginLogoutEvents(string UserID, string IPAddress, string Action)
        {
            var isSucceded = false;

            try
            {
                UserDL.SaveLoginLogoutEvents(UserID, IPAddress, Action);
                isSucceded = true;
            }
            catch (Exception)
            {
                this.msg = FeedbackMessage.ErrorMsg;
                isSucceded = false;
            }

            return isSucceded;
        }
    }
}
