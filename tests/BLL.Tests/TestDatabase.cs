/*
 * Besides preparing the database, offers helpers that run raw SQL, make customers and deposits,
 * build USD and ZAR detail rows for any detail type, and read balance fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BOL;
using DAL;
using Xunit;

namespace BLL.Tests
{
    /// <summary>
    /// Empties the test database (enterprise_test, made by db/setup.sh) once and saves USD and ZAR.
    /// The tests share it, so they run one at a time in one collection.
    /// </summary>
    public class TestDatabase
    {
        public TestDatabase()
        {
            // This is set before any database call, so every later connection in the test run goes
            // to the test database.
            Environment.SetEnvironmentVariable("ENTERPRISE_DB", "Host=localhost;Database=enterprise_test;Username=postgres;Password=postgres");
            // RESTART IDENTITY starts generated IDs again, and CASCADE lets tables linked by keys
            // be cleared together. notification_plugin is not in the list, so its rows survive.
            Sql("TRUNCATE currency, document_type, customer, customer_document, deposit, deposit_detail, withdrawal, withdrawal_detail, "
                + "transfer, transfer_detail, journal, daily_posting, daily_posting_detail, users, login_event RESTART IDENTITY CASCADE");
            new CurrencyBL().CurrencyOperations(new Currency { CurrencyCode = "USD", CurrencyName = "US Dollar" }, "Insert");
            new CurrencyBL().CurrencyOperations(new Currency { CurrencyCode = "ZAR", CurrencyName = "South African Rand" }, "Insert");
        }

        public static void Sql(string sql, params object[] values)
        {
            // Opens a connection for the single statement and passes no transaction.
            using (var connection = DbHelper.OpenConnection())
                DbHelper.Execute(connection, null, sql, values);
        }

        public static long NewCustomer(string name)
        {
            // The customer is saved without a document. The insert fills CustomerID, and its
            // result is not checked.
            var customer = new Customer { CustomerName = name };
            new CustomerBL().CustomerOperations(customer, "Insert");
            return customer.CustomerID;
        }

        public static Deposit Deposit(long account, decimal usd, decimal zar)
        {
            var deposit = new Deposit { AccountNo = account, CreatedBy = "teller", DepositDetails = Rows<DepositDetail>(usd, zar) };
            // Asserting here makes a failed setup deposit fail the calling test at once.
            Assert.True(new DepositBL().DepositOperations(deposit, "Insert").SuccessFlag);
            return deposit;
        }

        /// <summary>
        /// A USD row and a ZAR row, each with its amount in words.
        /// </summary>
        public static List<T> Rows<T>(decimal usd, decimal zar) where T : new()
        {
            // Reflection lets one helper fill DepositDetail, WithdrawalDetail and TransferDetail,
            // which share these property names. For example, Rows<WithdrawalDetail>(40, 0) gives
            // rows of 40 USD and 0 ZAR, with the words "40 USD" and "0 ZAR".
            return new[] { ("USD", usd), ("ZAR", zar) }.Select(r =>
            {
                var row = new T();
                typeof(T).GetProperty("CurrencyCode").SetValue(row, r.Item1);
                typeof(T).GetProperty("Amount").SetValue(row, r.Item2);
                typeof(T).GetProperty("AmountInWords").SetValue(row, r.Item2 + " " + r.Item1);
                return row;
            }).ToList();
        }

        public static decimal Amount(object balance, string name)
        {
            // Throws if the property is missing or does not hold a decimal.
            return (decimal)balance.GetType().GetProperty(name).GetValue(balance);
        }

        public static decimal Balance(long account, string name)
        {
            return Amount(new CustomerBL().GetAccountBalanceByAccountNo(account), name);
        }
    }

    /// <summary>
    /// Binds the "db" name to the TestDatabase fixture, which xUnit creates once and hands to every
    /// class in that collection.
    /// </summary>
    [CollectionDefinition("db")]
    public class DatabaseCollection : ICollectionFixture<TestDatabase> { }
}
