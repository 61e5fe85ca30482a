/*
 * Reads withdrawal detail rows: all of them, one by ID, or those of one withdrawal in ID order.
 */
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class WithdrawalDetailDL
    {
        const string Select = "SELECT withdrawal_detail_id, withdrawal_id, currency_code, amount, amount_in_words FROM withdrawal_detail";

        public static List<WithdrawalDetail> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY withdrawal_detail_id", Map);
        }

        public static WithdrawalDetail GetByID(long WithDrawalDetailID)
        {
            return DbHelper.Query(Select + " WHERE withdrawal_detail_id = $1", Map, WithDrawalDetailID).FirstOrDefault();
        }

        /// <summary>
        /// Ordered by detail ID, so the rows of one withdrawal come back in a stable order.
        /// </summary>
        public static List<WithdrawalDetail> GetWithdrawalDetailsByWithDrawalID(long WithDrawalID)
        {
            return DbHelper.Query(Select + " WHERE withdrawal_id = $1 ORDER BY withdrawal_detail_id", Map, WithDrawalID);
        }

        /// <summary>
        /// Column positions follow Select. amount_in_words alone is read through
        /// DbHelper.GetString; the other text columns come straight from the reader.
        /// </summary>
        static WithdrawalDetail Map(NpgsqlDataReader r)
        {
            return new WithdrawalDetail { WithDrawalDetailID = r.GetInt64(0), WithDrawalID = r.GetInt64(1), CurrencyCode = r.GetString(2), Amount = r.GetDecimal(3), AmountInWords = DbHelper.GetString(r, 4) };
        }
    }
}
