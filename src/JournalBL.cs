/*
 * Reads journals from DAL.JournalDL and joins them with daily postings.
 * GetAllJournalsWithDailyPosting loads every journal, and every posting with its details, once
 * each, then matches them in memory by JournalID. The other methods return the data layer's result
 * and rethrow its exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class JournalBL
    {
        WebHelperBL webHelper = new WebHelperBL();        

        public List<BOL.Journal> GetAll()
        {
            List<BOL.Journal> _lst = new List<BOL.Journal>();
            try
            {
                _lst = DAL.JournalDL.GetAll();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }

        public BOL.Journal GetByID(string JournalID)
        {
            BOL.Journal _entity = new BOL.Journal();
            try
            {
                _entity = DAL.JournalDL.GetByID(JournalID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _entity;
        }

        /// <summary>
        /// Returns whatever DAL.JournalDL.GetJournalIDAndJournalDate yields for the date, typed
        /// only as object.
        /// </summary>
        public object GetJournalIDAndJournalDate(DateTime JournalDate)
        {
            var _data = new object();
            try
            {
                _data = DAL.JournalDL.GetJournalIDAndJournalDate(JournalDate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _data;
        }

        /// <summary>
        /// Each journal receives its own daily posting (same JournalID), or an empty one when it
        /// has none.
        /// </summary>
        public List<BOL.Journal> GetAllJournalsWithDailyPosting()
        {
            List<BOL.Journal> _lst = new List<BOL.Journal>();
            try
            {
                _lst = GetAll();
                // Postings are fetched in a single call before the loop, so matching them to
                // journals adds no query per journal.
                var postings = new DailyPostingBL().GetAllDailyPostingsWithDetails();
                _lst.ForEach(journal => {
                    // If several postings share a JournalID, only the first in the list is
                    // attached. A journal with none gets a new empty DailyPosting, so DailyPosting
                    // is never left null by this loop.
                    journal.DailyPosting = postings.FirstOrDefault(p => p.JournalID == journal.JournalID) ?? new BOL.DailyPosting();
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _lst;
        }
    }
}
