/*
 * Reads daily_posting_detail rows: all rows, one row by key, or all rows of one posting in key
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class DailyPostingDetailDL
    {
        const string Select = "SELECT detail_id, posting_id, currency_code, amount FROM daily_posting_detail";

        public static List<DailyPostingDetail> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY detail_id", Map);
        }

        public static DailyPostingDetail GetByID(long DetailID)
        {
            // Null when no detail has this key.
            return DbHelper.Query(Select + " WHERE detail_id = $1", Map, DetailID).FirstOrDefault();
        }

        public static List<DailyPostingDetail> GetPostingDetailsByPostingID(long PostingID)
        {
            // An empty list when the posting has no details or does not exist.
            return DbHelper.Query(Select + " WHERE posting_id = $1 ORDER BY detail_id", Map, PostingID);
        }

        static DailyPostingDetail Map(NpgsqlDataReader r)
        {
            // Column order follows Select; every column is read as non-null.
            return new DailyPostingDetail { DetailID = r.GetInt64(0), PostingID = r.GetInt64(1), CurrencyCode = r.GetString(2), Amount = r.GetDecimal(3) };
        }
    }
}
