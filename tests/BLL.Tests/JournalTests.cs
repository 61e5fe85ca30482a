/*
 * Checks day journals and their closing against the shared test database. It covers one journal
 * per day, a posting saved with its rows, a second closing being refused, and each journal listed
 * with its own posting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BOL;
using Xunit;

namespace BLL.Tests
{
    [Collection("db")]
    public class JournalTests
    {
        [Fact]
        public void DayJournal_IsOpenedOnceAndRead()
        {
            var bl = new JournalBL();
            var day = new DateTime(2024, 3, 15);

            var journal = (Journal)bl.GetJournalIDAndJournalDate(day);
            Assert.Equal("20240315", journal.JournalID);
            Assert.Equal(day, journal.JournalDate);
            // Asking again at 10:00 the same day returns the same journal, and the listing below
            // holds it only once.
            Assert.Equal("20240315", ((Journal)bl.GetJournalIDAndJournalDate(day.AddHours(10))).JournalID);
            Assert.Equal(day, bl.GetByID("20240315").JournalDate);
            Assert.Single(bl.GetAllJournalsWithDailyPosting(), j => j.JournalID == "20240315");
        }

        [Fact]
        public void ClosingADayJournal_SavesThePostingWithItsRows_AndClosingItAgainIsRefused()
        {
            // A deposit puts money on the books before the preview is taken.
            TestDatabase.Deposit(TestDatabase.NewCustomer("Closing"), 12, 0);
            var journal = (Journal)new JournalBL().GetJournalIDAndJournalDate(new DateTime(2024, 1, 31));
            var bl = new DailyPostingBL();
            var preview = bl.PreviewBalancesBeforeJournalClosing().Cast<DailyPostingDetail>().ToList();
            // Preview rows are one per currency. EUR is left out because the currency test saves
            // and deletes it in the same database.
            Assert.Equal(new[] { "USD", "ZAR" }, preview.Select(p => p.CurrencyCode).Where(c => c != "EUR"));

            Feedback closed = bl.CloseDailyJournal(Posting(journal, preview));
            Assert.True(closed.SuccessFlag);
            Assert.Equal(FeedbackMessage.JournalClosedMsg, closed.ReturnMessage);
            DailyPosting posting = new DailyPostingBL().GetAllDailyPostingsWithDetails().Single(p => p.JournalID == journal.JournalID);
            // The saved rows keep the preview's amounts in the same order.
            Assert.Equal(preview.Select(p => p.Amount), posting.DailyPostingDetails.Select(d => d.Amount));
            Assert.Equal("manager", new DailyPostingBL().GetByID(posting.PostingID).PostedBy);
            Assert.Equal(preview[0].Amount, new DailyPostingDetailBL().GetByID(posting.DailyPostingDetails[0].DetailID).Amount);

            // A second closing of the same journal is refused with its own message.
            Feedback again = new DailyPostingBL().CloseDailyJournal(Posting(journal, preview));
            Assert.False(again.SuccessFlag);
            Assert.Equal(FeedbackMessage.JournalAlreadyClosedMsg, again.ReturnMessage);
            // Without PostedBy, the closing is refused with a validation message.
            DailyPosting noUser = Posting(journal, preview);
            noUser.PostedBy = null;
            Assert.Contains("Posting must be associated with the user taking the action!", new DailyPostingBL().CloseDailyJournal(noUser).ReturnMessage);
        }

        [Fact]
        public void Journals_EachCarryTheirOwnPosting()
        {
            var bl = new JournalBL();
            var first = (Journal)bl.GetJournalIDAndJournalDate(new DateTime(2024, 2, 1));
            var second = (Journal)bl.GetJournalIDAndJournalDate(new DateTime(2024, 2, 2));
            // The third day gets no posting, to see how the listing shows a journal without one.
            var unposted = (Journal)bl.GetJournalIDAndJournalDate(new DateTime(2024, 2, 3));
            new DailyPostingBL().CloseDailyJournal(Posting(first, new List<DailyPostingDetail> { new DailyPostingDetail { CurrencyCode = "USD", Amount = 1 } }));
            new DailyPostingBL().CloseDailyJournal(Posting(second, new List<DailyPostingDetail> { new DailyPostingDetail { CurrencyCode = "USD", Amount = 2 } }));

            var journals = bl.GetAllJournalsWithDailyPosting();
            Assert.Equal(2m, journals.Single(j => j.JournalID == second.JournalID).DailyPosting.DailyPostingDetails.Single().Amount);
            Assert.Equal(first.JournalID, journals.Single(j => j.JournalID == first.JournalID).DailyPosting.JournalID);
            // A journal without a posting still carries a DailyPosting, with PostingID 0 instead
            // of null.
            Assert.Equal(0, journals.Single(j => j.JournalID == unposted.JournalID).DailyPosting.PostingID);
        }

        /// <summary>
        /// Copies the rows into a new list, so each posting built from the same preview has its own
        /// list.
        /// </summary>
        internal static DailyPosting Posting(Journal journal, List<DailyPostingDetail> rows)
        {
            return new DailyPosting { JournalID = journal.JournalID, JournalDate = journal.JournalDate, PostedBy = "manager", DailyPostingDetails = rows.ToList() };
        }
    }
}
