/*
 * Reads transfer headers and hands saves to DbHelper.SaveHeaderWithDetails. That helper gets the
 * header columns and values, one value array per detail row, and a callback for the new ID.
 */
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class TransferDL
    {
        const string Select = "SELECT transfer_id, from_account, to_account, created_by, created_date FROM transfer";

        public static List<Transfer> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY transfer_id", Map);
        }

        public static Transfer GetByID(long TransferID)
        {
            return DbHelper.Query(Select + " WHERE transfer_id = $1", Map, TransferID).FirstOrDefault();
        }

        /// <summary>
        /// Op is passed through unchanged. The callback writes the generated ID back into
        /// transfer.TransferID, which callers read after an insert. Each detail goes as currency,
        /// amount and words, in that order.
        /// </summary>
        public static Feedback TransferOperations(Transfer transfer, string Op)
        {
            return DbHelper.SaveHeaderWithDetails(Op, "transfer", transfer.TransferID, id => transfer.TransferID = id,
                new[] { "from_account", "to_account", "created_by" }, new object[] { transfer.FromAccount, transfer.ToAccount, transfer.CreatedBy },
                transfer.TransferDetails.Select(d => new object[] { d.CurrencyCode, d.Amount, d.AmountInWords }));
        }

        static Transfer Map(NpgsqlDataReader r)
        {
            return new Transfer { TransferID = r.GetInt64(0), FromAccount = r.GetInt64(1), ToAccount = r.GetInt64(2), CreatedBy = r.GetString(3), CreatedDate = r.GetDateTime(4) };
        }
    }
}
