/*
 * Data classes for money movements and daily closings. Deposit, Withdrawal and Transfer are
 * headers, and each owns a list of per-currency detail rows linked by the header key;
 * DbHelper.SaveHeaderWithDetails writes a header and its details together. DailyPosting records a
 * journal closing with one detail per currency. The statement view models are flat rows that join
 * a detail with its header and customer.
 */
using System;
using System.Collections.Generic;

namespace BOL
{
    public class Deposit
    {
        public long DepositID { get; set; }
        /// <summary>
        /// The customer's ID; statements join on it to get the customer name.
        /// </summary>
        public long AccountNo { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Starts as an empty list, so details can be added with Add and an insert with no details
        /// writes none. DepositDL's reader leaves it empty; details are read separately by
        /// DepositDetailDL.
        /// </summary>
        public List<DepositDetail> DepositDetails { get; set; } = new List<DepositDetail>();
    }

    public class DepositDetail
    {
        public long DepositDetailID { get; set; }
        public long DepositID { get; set; }
        public string CurrencyCode { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// May be null when read back, because the readers map a database null to null.
        /// </summary>
        public string AmountInWords { get; set; }
    }

    public class Withdrawal
    {
        public long WithDrawalID { get; set; }
        public long AccountNo { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<WithdrawalDetail> WithdrawalDetails { get; set; } = new List<WithdrawalDetail>();
    }

    public class WithdrawalDetail
    {
        public long WithDrawalDetailID { get; set; }
        public long WithDrawalID { get; set; }
        public string CurrencyCode { get; set; }
        public decimal Amount { get; set; }
        public string AmountInWords { get; set; }
    }

    public class Transfer
    {
        public long TransferID { get; set; }
        /// <summary>
        /// Both accounts are customer IDs. The balance query subtracts each detail amount from
        /// FromAccount and adds it to ToAccount.
        /// </summary>
        public long FromAccount { get; set; }
        public long ToAccount { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<TransferDetail> TransferDetails { get; set; } = new List<TransferDetail>();
    }

    public class TransferDetail
    {
        public long TransferDetailID { get; set; }
        public long TransferID { get; set; }
        public string CurrencyCode { get; set; }
        public decimal Amount { get; set; }
        public string AmountInWords { get; set; }
    }

    public class Journal
    {
        public string JournalID { get; set; }
        public DateTime JournalDate { get; set; }
        public DailyPosting DailyPosting { get; set; }
    }

    public class DailyPosting
    {
        public long PostingID { get; set; }
        public string JournalID { get; set; }
        /// <summary>
        /// Filled from the joined journal row by DailyPostingDL; CloseDailyJournal does not write
        /// it.
        /// </summary>
        public DateTime? JournalDate { get; set; }
        public string PostedBy { get; set; }
        /// <summary>
        /// CloseDailyJournal does not supply this, so the value read back comes from the database.
        /// </summary>
        public DateTime PostedDate { get; set; }
        /// <summary>
        /// CloseDailyJournal inserts one row for each item here; DailyPostingDL's readers leave it
        /// empty.
        /// </summary>
        public List<DailyPostingDetail> DailyPostingDetails { get; set; } = new List<DailyPostingDetail>();
    }

    public class DailyPostingDetail
    {
        public long DetailID { get; set; }
        public long PostingID { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// For a closing, this is the currency's total balance at preview time, taken from
        /// PreviewBalancesBeforeJournalClosing.
        /// </summary>
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// One row of the deposit statement: a detail row with its deposit and customer.
    /// </summary>
    public class DepositStatementViewModel
    {
        public long DepositID { get; set; }
        public long AccountNo { get; set; }
        public string CustomerName { get; set; }
        public DateTime CreatedDate { get; set; }
        public string CurrencyCode { get; set; }
        public decimal Amount { get; set; }
        public string AmountInWords { get; set; }
    }

    /// <summary>
    /// Same shape as the deposit statement row, filled by the same DbHelper.StatementSql query run
    /// over the withdrawal tables.
    /// </summary>
    public class WithdrawalStatementViewModel
    {
        public long WithDrawalID { get; set; }
        public long AccountNo { get; set; }
        public string CustomerName { get; set; }
        public DateTime CreatedDate { get; set; }
        public string CurrencyCode { get; set; }
        public decimal Amount { get; set; }
        public string AmountInWords { get; set; }
    }
}
