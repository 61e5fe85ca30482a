using System;
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    /// <summary>
    /// Opens connections to the database that ENTERPRISE_DB names and runs commands whose values
    /// are passed as positional parameters ($1, $2, ...).
    /// </summary>
    public static class DbHelper
    {
        public const string DefaultConnectionString = "Host=localhost;Database=enterprise;Username=postgres;Password=postgres";

        public static NpgsqlConnection OpenConnection()
        {
            string connectionString = Environment.GetEnvironmentVariable("ENTERPRISE_DB");
            var connection = new NpgsqlConnection(string.IsNullOrEmpty(connectionString) ? DefaultConnectionString : connectionString);
            connection.Open();
            return connection;
        }

        public static NpgsqlCommand Command(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, params object[] values)
        {
            var command = new NpgsqlCommand(sql, connection, transaction);
            foreach (object value in values)
                command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
            return command;
        }

        public static List<T> Query<T>(string sql, Func<NpgsqlDataReader, T> map, params object[] values)
        {
            var lst = new List<T>();
            using (var connection = OpenConnection())
            using (var command = Command(connection, null, sql, values))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                    lst.Add(map(reader));
            }
            return lst;
        }

        public static int Execute(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, params object[] values)
        {
            using (var command = Command(connection, transaction, sql, values))
                return command.ExecuteNonQuery();
        }

        public static long InsertReturningID(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, params object[] values)
        {
            using (var command = Command(connection, transaction, sql, values))
                return Convert.ToInt64(command.ExecuteScalar());
        }

        /// <summary>
        /// The detail rows of a deposit or withdrawal table with their header and customer, whose
        /// day falls from $1 to $2 (a null bound is open), of account $3 when it is not null.
        /// </summary>
        public static string StatementSql(string table)
        {
            return "SELECT h." + table + "_id, h.account_no, c.customer_name, h.created_date, d.currency_code, d.amount, d.amount_in_words"
                + " FROM " + table + " h JOIN " + table + "_detail d ON d." + table + "_id = h." + table + "_id"
                + " JOIN customer c ON c.customer_id = h.account_no"
                + " WHERE ($1::date IS NULL OR h.created_date::date >= $1::date) AND ($2::date IS NULL OR h.created_date::date <= $2::date)"
                + " AND ($3::bigint IS NULL OR h.account_no = $3) ORDER BY h.created_date, d." + table + "_detail_id";
        }

        public static string GetString(NpgsqlDataReader reader, int ordinal)
        {
            return reader.IsDBNull(ordinal) ? null : reader.GetString(ordinal);
        }

        public static string SuccessMessage(string Op)
        {
            switch (Op)
            {
                case "Insert": return FeedbackMessage.InsertSuccessMsg;
                case "Update": return FeedbackMessage.UpdateSuccessMsg;
                case "Delete": return FeedbackMessage.DeleteSuccessMsg;
                default: throw new ArgumentException("Unknown operation: " + Op);
            }
        }

        /// <summary>
        /// The response of a currency, document type or customer save: success when a row was
        /// written, else OperationFailedMsg.
        /// </summary>
        public static ResponseMessage Response(int rowsAffected, string Op)
        {
            return new ResponseMessage
            {
                _Message = rowsAffected > 0 ? SuccessMessage(Op) : FeedbackMessage.OperationFailedMsg,
                _MessageType = rowsAffected > 0 ? MessageType.Success.ToString() : MessageType.Error.ToString(),
                _NotificationPlugin = WebHelperDL.GetActiveNotificationPlugin()
            };
        }

        /// <summary>
        /// Writes a deposit, withdrawal or transfer row (table, keyed by table_id) and its detail
        /// rows (table_detail: currency, amount, words) in one transaction. Insert hands the new key
        /// to setKey; Update rewrites the header and replaces its details; Delete removes both.
        /// Returns a Feedback with SuccessFlag false and no message when Update or Delete finds no row.
        /// </summary>
        public static Feedback SaveHeaderWithDetails(string Op, string table, long key, Action<long> setKey,
            string[] columns, object[] values, IEnumerable<object[]> detailRows)
        {
            string successMessage = SuccessMessage(Op);
            string keyColumn = table + "_id";
            using (var connection = OpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                if (Op == "Insert")
                {
                    key = InsertReturningID(connection, transaction, "INSERT INTO " + table + " (" + string.Join(", ", columns)
                        + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "$" + (i + 1))) + ") RETURNING " + keyColumn, values);
                }
                else
                {
                    Execute(connection, transaction, "DELETE FROM " + table + "_detail WHERE " + keyColumn + " = $1", key);
                    string sql = Op == "Update"
                        ? "UPDATE " + table + " SET " + string.Join(", ", columns.Select((c, i) => c + " = $" + (i + 1))) + " WHERE " + keyColumn + " = $" + (columns.Length + 1)
                        : "DELETE FROM " + table + " WHERE " + keyColumn + " = $1";
                    if (Execute(connection, transaction, sql, Op == "Update" ? values.Append(key).ToArray() : new object[] { key }) == 0)
                        return new Feedback();
                }
                if (Op != "Delete")
                {
                    foreach (object[] row in detailRows)
                        Execute(connection, transaction, "INSERT INTO " + table + "_detail (" + keyColumn + ", currency_code, amount, amount_in_words) VALUES ($1, $2, $3, $4)",
                            new object[] { key }.Concat(row).ToArray());
                }
                transaction.Commit();
                setKey(key);
                return new Feedback().SetFeedback(true, successMessage, MessageType.Success, NotificationPlugin.Sweetalert);
            }
        }
    }
}
