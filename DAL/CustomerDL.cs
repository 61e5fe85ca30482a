/*
 * Reads and saves customers, computes account balances, and keeps each customer's identity
 * documents in step with saves. Balances come from one query that nets every movement on an
 * account per currency and returns anonymous objects. CustomerOperations writes the customer and
 * its optional document in one transaction, so an exception before the commit leaves neither
 * written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class CustomerDL
    {
        const string Select = "SELECT customer_id, customer_name FROM customer";

        /// <summary>
        /// Each customer's balance in USD and ZAR: deposits minus withdrawals minus transfers out
        /// plus transfers in; every customer when $1 is null.
        /// </summary>
        const string BalanceSql = @"SELECT c.customer_id, c.customer_name,
                COALESCE(SUM(m.amount) FILTER (WHERE m.currency_code = 'USD'), 0),
                COALESCE(SUM(m.amount) FILTER (WHERE m.currency_code = 'ZAR'), 0)
            FROM customer c LEFT JOIN (
                SELECT h.account_no, d.currency_code, d.amount FROM deposit h JOIN deposit_detail d ON d.deposit_id = h.deposit_id
                UNION ALL SELECT h.account_no, d.currency_code, -d.amount FROM withdrawal h JOIN withdrawal_detail d ON d.withdrawal_id = h.withdrawal_id
                UNION ALL SELECT h.from_account, d.currency_code, -d.amount FROM transfer h JOIN transfer_detail d ON d.transfer_id = h.transfer_id
                UNION ALL SELECT h.to_account, d.currency_code, d.amount FROM transfer h JOIN transfer_detail d ON d.transfer_id = h.transfer_id
            ) m ON m.account_no = c.customer_id
            WHERE $1::bigint IS NULL OR c.customer_id = $1
            GROUP BY c.customer_id, c.customer_name ORDER BY c.customer_id";

        public static List<Customer> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY customer_id", Map);
        }

        public static Customer GetByID(long CustomerID)
        {
            // Null when no customer has this ID.
            return DbHelper.Query(Select + " WHERE customer_id = $1", Map, CustomerID).FirstOrDefault();
        }

        public static List<object> GetAllAccountsWithBalance()
        {
            // The cast to object passes a single null parameter, which makes the WHERE clause
            // admit every customer. Without the cast, the null would be taken as the params array
            // itself.
            return DbHelper.Query(BalanceSql, MapBalance, (object)null);
        }

        /// <summary>
        /// An unknown account has no name and a zero balance.
        /// </summary>
        public static object GetAccountBalanceByAccountNo(long AccountNo)
        {
            // The LEFT JOIN yields a row for an existing customer even with no movements, so the
            // fallback applies only when no customer has this ID. E.g. a deposit of 100 USD and a
            // withdrawal of 30 USD give AmountInUSD 70 and AmountInZAR 0.
            return DbHelper.Query(BalanceSql, MapBalance, AccountNo).FirstOrDefault() ?? Balance(AccountNo, null, 0, 0);
        }

        /// <summary>
        /// Saves the customer and, when DocumentDetails is given on Insert or Update, adds it as the
        /// customer's active document and makes the earlier ones inactive. Insert sets CustomerID.
        /// </summary>
        public static ResponseMessage CustomerOperations(Customer customer, string Op)
        {
            // Starts at 1 because Insert reads back a key, not a row count; a failing insert
            // throws instead.
            int rows = 1;
            using (var connection = DbHelper.OpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                if (Op == "Insert")
                    customer.CustomerID = DbHelper.InsertReturningID(connection, transaction, "INSERT INTO customer (customer_name) VALUES ($1) RETURNING customer_id", customer.CustomerName);
                else if (Op == "Update")
                    rows = DbHelper.Execute(connection, transaction, "UPDATE customer SET customer_name = $1 WHERE customer_id = $2", customer.CustomerName, customer.CustomerID);
                else if (Op == "Delete")
                {
                    // Documents are removed first, in the same transaction, and their count is not
                    // used, so a customer with no documents still deletes.
                    DbHelper.Execute(connection, transaction, "DELETE FROM customer_document WHERE customer_id = $1", customer.CustomerID);
                    rows = DbHelper.Execute(connection, transaction, "DELETE FROM customer WHERE customer_id = $1", customer.CustomerID);
                }
                else
                    throw new ArgumentException("Unknown operation: " + Op);

                CustomerDocument document = customer.DocumentDetails;
                // Skips the document when Update matched no customer, so no document is written
                // for a missing ID.
                if (rows > 0 && Op != "Delete" && document != null)
                {
                    // Marks every earlier document of the customer 'N' before inserting the new
                    // 'Y' row, leaving one active document.
                    DbHelper.Execute(connection, transaction, "UPDATE customer_document SET is_active = 'N' WHERE customer_id = $1", customer.CustomerID);
                    // The owner is taken from the saved customer; on Insert this is the key just
                    // returned.
                    document.CustomerID = customer.CustomerID;
                    document.DocumentID = DbHelper.InsertReturningID(connection, transaction,
                        "INSERT INTO customer_document (customer_id, document_type_id, document_no, is_active) VALUES ($1, $2, $3, 'Y') RETURNING document_id",
                        customer.CustomerID, document.DocumentTypeID, document.DocumentNo);
                }
                // Without this commit, disposing the transaction rolls back every step above.
                transaction.Commit();
            }
            return DbHelper.Response(rows, Op);
        }

        static Customer Map(NpgsqlDataReader r)
        {
            return new Customer { CustomerID = r.GetInt64(0), CustomerName = r.GetString(1) };
        }

        /// <summary>
        /// Columns 2 and 3 are the USD and ZAR sums. COALESCE makes them 0 rather than null for a
        /// currency with no movements.
        /// </summary>
        static object MapBalance(NpgsqlDataReader r)
        {
            return Balance(r.GetInt64(0), r.GetString(1), r.GetDecimal(2), r.GetDecimal(3));
        }

        /// <summary>
        /// An anonymous type: callers that hold it as object reach its properties through dynamic,
        /// reflection or serialization.
        /// </summary>
        static object Balance(long AccountNo, string CustomerName, decimal AmountInUSD, decimal AmountInZAR)
        {
            return new { AccountNo, CustomerName, AmountInUSD, AmountInZAR };
        }
    }
}
