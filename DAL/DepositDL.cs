/*
 * Reads deposit headers, and saves and lists deposits. Saves go through
 * DbHelper.SaveHeaderWithDetails, passing the deposit's columns and one value row per detail.
 * Statements reuse DbHelper.StatementSql over the deposit tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class DepositDL
    {
        const string Select = "SELECT deposit_id, account_no, created_by, created_date FROM deposit";

        public static List<Deposit> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY deposit_id", Map);
        }

        public static Deposit GetByID(long DepositID)
        {
            return DbHelper.Query(Select + " WHERE deposit_id = $1", Map, DepositID).FirstOrDefault();
        }

        public static Feedback DepositOperations(Deposit deposit, string Op)
        {
            // setKey writes the new key back into the deposit only after the commit. For Update
            // and Delete, the DepositID passed in selects the row. The detail projection is
            // deferred LINQ, so it is enumerated inside the transaction.
            return DbHelper.SaveHeaderWithDetails(Op, "deposit", deposit.DepositID, id => deposit.DepositID = id,
                new[] { "account_no", "created_by" }, new object[] { deposit.AccountNo, deposit.CreatedBy },
                deposit.DepositDetails.Select(d => new object[] { d.CurrencyCode, d.Amount, d.AmountInWords }));
        }

        /// <summary>
        /// Null bounds and a null AccountNo widen the search, e.g. StartDate and EndDate set to the
        /// same day with AccountNo null lists every deposit detail of that day.
        /// </summary>
        public static List<DepositStatementViewModel> GetDepositStatement(DateTime? StartDate, DateTime? EndDate, long? AccountNo)
        {
            return DbHelper.Query(DbHelper.StatementSql("deposit"), r => new DepositStatementViewModel
            {
                DepositID = r.GetInt64(0),
                AccountNo = r.GetInt64(1),
                CustomerName = r.GetString(2),
                CreatedDate = r.GetDateTime(3),
                CurrencyCode = r.GetString(4),
                Amount = r.GetDecimal(5),
                AmountInWords = DbHelper.GetString(r, 6)
            }, StartDate, EndDate, AccountNo);
        }

        static Deposit Map(NpgsqlDataReader r)
        {
            // Leaves DepositDetails empty.
            return new Deposit { DepositID = r.GetInt64(0), AccountNo = r.GetInt64(1), CreatedBy = r.GetString(2), CreatedDate = r.GetDateTime(3) };
        }
    }
}
