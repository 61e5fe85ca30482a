/*
 * Checks currencies, document types, the notification plugin, users and login events against the
 * shared test database, where the fixture has already saved USD and ZAR.
 */
using System.Linq;
using BLL;
using BOL;
using Xunit;

namespace BLL.Tests
{
    [Collection("db")]
    public class LookupTests
    {
        [Fact]
        public void Currency_IsSavedUpdatedReadAndDeleted()
        {
            var bl = new CurrencyBL();
            var eur = new Currency { CurrencyCode = "EUR", CurrencyName = "Euro" };

            ResponseMessage saved = bl.CurrencyOperations(eur, "Insert");
            Assert.Equal("Success", saved._MessageType);
            // _ClearFields is true after a successful save and false after the failed one in the
            // next test.
            Assert.True(saved._ClearFields);
            eur.CurrencyName = "Euro (EU)";
            Assert.Equal("Success", bl.CurrencyOperations(eur, "Update")._MessageType);
            Assert.Equal("Euro (EU)", bl.GetByID("EUR").CurrencyName);
            // Currencies are listed by code; only USD and ZAR were there before EUR.
            Assert.Equal(new[] { "EUR", "USD", "ZAR" }, bl.GetAll().Select(c => c.CurrencyCode));

            Assert.Equal("Success", bl.CurrencyOperations(eur, "Delete")._MessageType);
            Assert.Null(bl.GetByID("EUR"));
            // Updating a currency that no longer exists gives an Error with OperationFailedMsg,
            // not a silent success.
            ResponseMessage missing = bl.CurrencyOperations(eur, "Update");
            Assert.Equal("Error", missing._MessageType);
            Assert.Equal(FeedbackMessage.OperationFailedMsg, missing._Message);
        }

        [Fact]
        public void Currency_WhoseCodeExists_GivesAnErrorResponseWithTheActivePlugin()
        {
            // USD already exists, so this insert fails at the database.
            ResponseMessage response = new CurrencyBL().CurrencyOperations(new Currency { CurrencyCode = "USD", CurrencyName = "Again" }, "Insert");

            Assert.Equal("Error", response._MessageType);
            Assert.StartsWith("Error while saving data to the database", response._Message);
            // The plugin name comes from the notification_plugin table. The fixture leaves that
            // table untouched, so it must hold ToastR as the active plugin.
            Assert.Equal("ToastR", response._NotificationPlugin);
            Assert.False(response._ClearFields);
            // The failed insert left the stored name as it was.
            Assert.Equal("US Dollar", new CurrencyBL().GetByID("USD").CurrencyName);
        }

        [Fact]
        public void DocumentTypes_AreSavedAndRead()
        {
            var bl = new DocumentTypeBL();
            var passport = new DocumentType { DocumentTypeName = "Passport" };
            var licence = new DocumentType { DocumentTypeName = "Driving licence" };

            Assert.Equal("Success", bl.DocumentTypeOperations(passport, "Insert")._MessageType);
            Assert.Equal("Success", bl.DocumentTypeOperations(licence, "Insert")._MessageType);

            // The inserts fill DocumentTypeID, which is then used to read each type back.
            Assert.Equal("Passport", bl.GetByID(passport.DocumentTypeID).DocumentTypeName);
            Assert.Contains(bl.GetAll(), d => d.DocumentTypeID == licence.DocumentTypeID && d.DocumentTypeName == "Driving licence");
        }

        [Fact]
        public void WebHelper_GivesTheActivePluginAndBuildsResponses()
        {
            var webHelper = new WebHelperBL();

            Assert.Equal("ToastR", webHelper.GetActiveNotificationPlugin());
            // The arguments are the message, the message type and whether to clear fields; the
            // plugin is filled in from the database.
            ResponseMessage response = webHelper.SetFeedbackMessages("Something failed", "Error", false);
            Assert.Equal("Something failed", response._Message);
            Assert.Equal("Error", response._MessageType);
            Assert.Equal("ToastR", response._NotificationPlugin);
        }

        [Fact]
        public void Users_AreListedAuthenticatedAndTheirLoginsRecorded()
        {
            // Users are inserted with plain SQL, as an administrator would.
            TestDatabase.Sql("INSERT INTO users (user_id, username, password, user_status) VALUES ('U1', 'amina', 'secret', 'Active'), ('U2', 'omar', 'pass', 'InActive')");
            var bl = new UserBL();

            Assert.Equal(new[] { "U1", "U2" }, bl.GetAllUsers().Select(u => u.UserID));
            Assert.Equal("omar", bl.GetByID("U2").Username);

            // Each failed login returns null and leaves its reason in bl.msg: first an unknown
            // name, then a wrong password, then a disabled user.
            Assert.Null(bl.AuthenticateUser("nobody", "secret"));
            Assert.Equal(FeedbackMessage.InvalidUsername, bl.msg);
            Assert.Null(bl.AuthenticateUser("amina", "wrong"));
            Assert.Equal(FeedbackMessage.InvalidPassword, bl.msg);
            // Omar's password is right, so DisabledUser comes from his InActive status.
            Assert.Null(bl.AuthenticateUser("omar", "pass"));
            Assert.Equal(FeedbackMessage.DisabledUser, bl.msg);
            Assert.Equal("U1", bl.AuthenticateUser("amina", "secret").UserID);

            Assert.True(bl.SaveLoginLogoutEvents("U1", "127.0.0.1", "Login"));
            Assert.True(bl.SaveLoginLogoutEvents("U1", "127.0.0.1", "Logout"));
            // Both events are stored as separate rows for U1.
            Assert.Equal(2, DAL.DbHelper.Query("SELECT action FROM login_event WHERE user_id = $1", r => r.GetString(0), "U1").Count);
        }
    }
}
