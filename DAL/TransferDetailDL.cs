/*
 * Reads transfer detail rows: all of them, one by ID, or those of one transfer. Each row is mapped
 * to a TransferDetail.
 */
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class TransferDetailDL
    {
        const string Select = "SELECT transfer_detail_id, transfer_id, currency_code, amount, amount_in_words FROM transfer_detail";

        public static List<TransferDetail> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY transfer_detail_id", Map);
        }

        public static TransferDetail GetByID(long TransferDetailID)
        {
            return DbHelper.Query(Select + " WHERE transfer_detail_id = $1", Map, TransferDetailID).FirstOrDefault();
        }

        /// <summary>
        /// Ordered by detail ID, so the rows of one transfer come back in a stable order.
        /// </summary>
        public static List<TransferDetail> GetTransferDetailsByTransferID(long TransferID)
        {
            return DbHelper.Query(Select + " WHERE transfer_id = $1 ORDER BY transfer_detail_id", Map, TransferID);
        }

        /// <summary>
        /// amount_in_words is the one column read through DbHelper.GetString; the others go
        /// straight to the reader by position.
        /// </summary>
        static TransferDetail Map(NpgsqlDataReader r)
        {
            return new TransferDetail { TransferDetailID = r.GetInt64(0), TransferID = r.GetInt64(1), CurrencyCode = r.GetString(2), Amount = r.GetDecimal(3), AmountInWords = DbHelper.GetString(r, 4) };
        }
    }
}
