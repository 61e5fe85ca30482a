/*
 * Reads and writes the currency table, keyed by currency code. Reads go through DbHelper.Query
 * with the shared column list and Map. CurrencyOperations runs one statement per operation name on
 * its own connection, without a transaction, and turns the affected row count into a
 * ResponseMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class CurrencyDL
    {
        const string Select = "SELECT currency_code, currency_name FROM currency";

        public static List<Currency> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY currency_code", Map);
        }

        public static Currency GetByID(string CurrencyCode)
        {
            // Returns null when no row has this code.
            return DbHelper.Query(Select + " WHERE currency_code = $1", Map, CurrencyCode).FirstOrDefault();
        }

        /// <summary>
        /// Update and Delete report failure when zero rows change, e.g. updating an unknown code
        /// gives OperationFailedMsg. An Op other than the three names throws before any statement
        /// runs.
        /// </summary>
        public static ResponseMessage CurrencyOperations(Currency currency, string Op)
        {
            int rows;
            using (var connection = DbHelper.OpenConnection())
            {
                switch (Op)
                {
                    case "Insert":
                        rows = DbHelper.Execute(connection, null, "INSERT INTO currency (currency_code, currency_name) VALUES ($1, $2)", currency.CurrencyCode, currency.CurrencyName);
                        break;
                    case "Update":
                        // $1 is the code and $2 the name, the same order Insert uses, so both pass
                        // the same arguments.
                        rows = DbHelper.Execute(connection, null, "UPDATE currency SET currency_name = $2 WHERE currency_code = $1", currency.CurrencyCode, currency.CurrencyName);
                        break;
                    case "Delete":
                        rows = DbHelper.Execute(connection, null, "DELETE FROM currency WHERE currency_code = $1", currency.CurrencyCode);
                        break;
                    default:
                        throw new ArgumentException("Unknown operation: " + Op);
                }
            }
            // Built after the using block, so the connection is already closed.
            return DbHelper.Response(rows, Op);
        }

        /// <summary>
        /// Column order follows Select: 0 is the code, 1 the name.
        /// </summary>
        static Currency Map(NpgsqlDataReader r)
        {
            return new Currency { CurrencyCode = r.GetString(0), CurrencyName = r.GetString(1) };
        }
    }
}
