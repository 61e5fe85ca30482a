/*
 * Reads withdrawal headers and saves a withdrawal with its detail rows through the shared
 * header/detail helper. It also reads the withdrawal statement, whose SQL DbHelper.StatementSql
 * builds for the withdrawal table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class WithdrawalDL
    {
        const string Select = "SELECT withdrawal_id, account_no, created_by, created_date FROM withdrawal";

        public static List<Withdrawal> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY withdrawal_id", Map);
        }

        public static Withdrawal GetByID(long WithDrawalID)
        {
            return DbHelper.Query(Select + " WHERE withdrawal_id = $1", Map, WithDrawalID).FirstOrDefault();
        }

        /// <summary>
        /// The callback stores the generated ID in withdrawal.WithDrawalID. Each detail is sent as
        /// currency, amount and words, in that order.
        /// </summary>
        public static Feedback WithdrawalOperations(Withdrawal withdrawal, string Op)
        {
            return DbHelper.SaveHeaderWithDetails(Op, "withdrawal", withdrawal.WithDrawalID, id => withdrawal.WithDrawalID = id,
                new[] { "account_no", "created_by" }, new object[] { withdrawal.AccountNo, withdrawal.CreatedBy },
                withdrawal.WithdrawalDetails.Select(d => new object[] { d.CurrencyCode, d.Amount, d.AmountInWords }));
        }

        /// <summary>
        /// StartDate, EndDate and AccountNo go to the statement SQL as its parameters, in that
        /// order. Each mapped row holds header fields, the customer's name and one currency amount,
        /// so a withdrawal with two currencies yields two rows.
        /// </summary>
        public static List<WithdrawalStatementViewModel> GetWithdrawalStatement(DateTime? StartDate, DateTime? EndDate, long? AccountNo)
        {
            return DbHelper.Query(DbHelper.StatementSql("withdrawal"), r => new WithdrawalStatementViewModel
            {
                WithDrawalID = r.GetInt64(0),
                AccountNo = r.GetInt64(1),
                CustomerName = r.GetString(2),
                CreatedDate = r.GetDateTime(3),
                CurrencyCode = r.GetString(4),
                Amount = r.GetDecimal(5),
                AmountInWords = DbHelper.GetString(r, 6)
            }, StartDate, EndDate, AccountNo);
        }

        static Withdrawal Map(NpgsqlDataReader r)
        {
            return new Withdrawal { WithDrawalID = r.GetInt64(0), AccountNo = r.GetInt64(1), CreatedBy = r.GetString(2), CreatedDate = r.GetDateTime(3) };
        }
    }
}
