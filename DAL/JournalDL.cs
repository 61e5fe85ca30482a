/*
 * Reads journals and, for a given day, makes sure that day's row exists before reading it back.
 * The insert ignores a conflicting row, so repeated calls for one day all return the same journal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class JournalDL
    {
        const string Select = "SELECT journal_id, journal_date FROM journal";

        public static List<Journal> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY journal_date", Map);
        }

        public static Journal GetByID(string JournalID)
        {
            return DbHelper.Query(Select + " WHERE journal_id = $1", Map, JournalID).FirstOrDefault();
        }

        /// <summary>
        /// The journal of that day, opened first when the day has none; its ID is the date as yyyyMMdd.
        /// </summary>
        public static object GetJournalIDAndJournalDate(DateTime JournalDate)
        {
            // For 15 March 2024 at 10:00 this gives "20240315", which is the same ID as any other
            // time that day.
            string journalID = JournalDate.ToString("yyyyMMdd");
            using (var connection = DbHelper.OpenConnection())
            {
                DbHelper.Execute(connection, null, "INSERT INTO journal (journal_id, journal_date) VALUES ($1, $2::date) ON CONFLICT DO NOTHING", journalID, JournalDate.Date);
            }
            return GetByID(journalID);
        }

        /// <summary>
        /// Columns are read by position, so they must stay in the order of Select.
        /// </summary>
        static Journal Map(NpgsqlDataReader r)
        {
            return new Journal { JournalID = r.GetString(0), JournalDate = r.GetDateTime(1) };
        }
    }
}
