/*
 * Reads deposit_detail rows: all rows, one row by key, or one deposit's rows in key order.
 */
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class DepositDetailDL
    {
        const string Select = "SELECT deposit_detail_id, deposit_id, currency_code, amount, amount_in_words FROM deposit_detail";

        public static List<DepositDetail> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY deposit_detail_id", Map);
        }

        public static DepositDetail GetByID(long DepositDetailID)
        {
            // Null when the key is not found.
            return DbHelper.Query(Select + " WHERE deposit_detail_id = $1", Map, DepositDetailID).FirstOrDefault();
        }

        public static List<DepositDetail> GetDepositDetailsByDepositID(long DepositID)
        {
            // An empty list when the deposit has no details.
            return DbHelper.Query(Select + " WHERE deposit_id = $1 ORDER BY deposit_detail_id", Map, DepositID);
        }

        static DepositDetail Map(NpgsqlDataReader r)
        {
            // AmountInWords may be null and is read through DbHelper.GetString; the other columns
            // must be non-null.
            return new DepositDetail { DepositDetailID = r.GetInt64(0), DepositID = r.GetInt64(1), CurrencyCode = r.GetString(2), Amount = r.GetDecimal(3), AmountInWords = DbHelper.GetString(r, 4) };
        }
    }
}
