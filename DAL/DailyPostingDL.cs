/*
 * Reads daily postings joined to their journal and records the closing of a daily journal.
 * PreviewBalancesBeforeJournalClosing turns the sidebar's per-currency totals into detail rows.
 * CloseDailyJournal then writes those rows under a new posting header in one transaction.
 */
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class DailyPostingDL
    {
        /// <summary>
        /// The inner join leaves out postings whose journal row is missing.
        /// </summary>
        const string Select = "SELECT p.posting_id, p.journal_id, j.journal_date, p.posted_by, p.posted_date FROM daily_posting p JOIN journal j ON j.journal_id = p.journal_id";

        public static List<DailyPosting> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY p.posting_id", Map);
        }

        public static DailyPosting GetByID(long PostingID)
        {
            // Null when no posting has this key.
            return DbHelper.Query(Select + " WHERE p.posting_id = $1", Map, PostingID).FirstOrDefault();
        }

        /// <summary>
        /// The balances that a closing posts, one DailyPostingDetail (CurrencyCode, Amount) for
        /// each currency: the sidebar's balances.
        /// </summary>
        public static List<object> PreviewBalancesBeforeJournalClosing()
        {
            // Each Dashboard balance becomes one detail with no PostingID yet, e.g. a USD balance
            // of 70 becomes CurrencyCode USD, Amount 70. Each item is boxed as object.
            return DashboardDL.GetSidebarBalanceInfo().Select(d => (object)new DailyPostingDetail { CurrencyCode = d.CurrencyCode, Amount = d.Balance }).ToList();
        }

        /// <summary>
        /// Writes the posting and its detail rows in one transaction and sets PostingID.
        /// </summary>
        public static Feedback CloseDailyJournal(DailyPosting dailyPosting)
        {
            using (var connection = DbHelper.OpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                // The header is inserted first to get the posting_id that every detail row needs.
                dailyPosting.PostingID = DbHelper.InsertReturningID(connection, transaction,
                    "INSERT INTO daily_posting (journal_id, posted_by) VALUES ($1, $2) RETURNING posting_id", dailyPosting.JournalID, dailyPosting.PostedBy);
                // An empty detail list still writes the header.
                foreach (DailyPostingDetail detail in dailyPosting.DailyPostingDetails)
                    DbHelper.Execute(connection, transaction, "INSERT INTO daily_posting_detail (posting_id, currency_code, amount) VALUES ($1, $2, $3)",
                        dailyPosting.PostingID, detail.CurrencyCode, detail.Amount);
                transaction.Commit();
            }
            // Reached only after the commit; an error in any insert throws before this line and
            // nothing is kept.
            return new Feedback().SetFeedback(true, FeedbackMessage.JournalClosedMsg, MessageType.Success, NotificationPlugin.ToastR);
        }

        static DailyPosting Map(NpgsqlDataReader r)
        {
            // JournalDate comes from the joined journal row, not from daily_posting.
            return new DailyPosting { PostingID = r.GetInt64(0), JournalID = r.GetString(1), JournalDate = r.GetDateTime(2), PostedBy = r.GetString(3), PostedDate = r.GetDateTime(4) };
        }
    }
}
