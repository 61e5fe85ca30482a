/*
 * Checks deposits, withdrawals, transfers, statements and sidebar totals through the business
 * layer on the shared test database. Each test makes its own customers and compares against
 * amounts it knows, since other tests leave rows behind. Where totals span all accounts, it
 * compares changes rather than absolute values.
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
    public class TransactionTests
    {
        [Fact]
        public void Deposit_IsSavedAndReadWithItsDetails()
        {
            long account = TestDatabase.NewCustomer("Depositor");
            Deposit first = TestDatabase.Deposit(account, 100, 250);
            // The ZAR amount of 0 is not saved, so this deposit has one detail row.
            Deposit second = TestDatabase.Deposit(account, 5, 0);

            var deposits = new DepositBL().GetAllDeposits();
            Assert.Equal(new[] { "USD", "ZAR" }, deposits.Single(d => d.DepositID == first.DepositID).DepositDetails.Select(d => d.CurrencyCode));
            Assert.Single(deposits.Single(d => d.DepositID == second.DepositID).DepositDetails);
            Assert.Equal("teller", new DepositBL().GetByID(first.DepositID).CreatedBy);
            // Index 1 is the ZAR row, since rows come back in the order they were saved.
            Assert.Equal(250m, new DepositDetailBL().GetDepositDetailsByDepositID(first.DepositID)[1].Amount);
        }

        [Fact]
        public void Deposit_WithOnlyBlankOrZeroRowsOrWithoutUser_IsRefusedAndNotSaved()
        {
            long account = TestDatabase.NewCustomer("Refused depositor");
            // Each row fails on one field: an empty code, a zero amount or blank words. All three
            // are refused, and the message mentions rows.
            var blankRows = new List<DepositDetail>
            {
                new DepositDetail { CurrencyCode = "", Amount = 10, AmountInWords = "ten" },
                new DepositDetail { CurrencyCode = "USD", Amount = 0, AmountInWords = "zero" },
                new DepositDetail { CurrencyCode = "USD", Amount = 10, AmountInWords = " " }
            };

            Feedback blank = new DepositBL().DepositOperations(new Deposit { AccountNo = account, CreatedBy = "teller", DepositDetails = blankRows }, "Insert");
            Assert.False(blank.SuccessFlag);
            Assert.Contains("row", blank.ReturnMessage);
            // Without CreatedBy, the deposit fails with OperationFailedMsg rather than a field
            // message.
            Feedback noUser = new DepositBL().DepositOperations(new Deposit { AccountNo = account, DepositDetails = TestDatabase.Rows<DepositDetail>(10, 0) }, "Insert");
            Assert.False(noUser.SuccessFlag);
            Assert.Equal(FeedbackMessage.OperationFailedMsg, noUser.ReturnMessage);
            // Neither attempt left a deposit for the account.
            Assert.DoesNotContain(new DepositBL().GetAll(), d => d.AccountNo == account);
        }

        [Fact]
        public void Withdrawal_AboveTheBalanceIsRefusedAndOneWithinItIsSavedWithDetails()
        {
            long account = TestDatabase.NewCustomer("Withdrawer");
            TestDatabase.Deposit(account, 100, 0);
            var bl = new WithdrawalBL();

            // 150 USD against a 100 USD balance is refused.
            Feedback tooMuch = bl.WithdrawalOperations(new Withdrawal { AccountNo = account, CreatedBy = "teller", WithdrawalDetails = TestDatabase.Rows<WithdrawalDetail>(150, 0) }, "Insert");
            Assert.Equal(FeedbackMessage.InsuficientAmountToWithdrawMsg, tooMuch.ReturnMessage);
            var withdrawal = new Withdrawal { AccountNo = account, CreatedBy = "teller", WithdrawalDetails = TestDatabase.Rows<WithdrawalDetail>(40, 0) };
            Assert.True(bl.WithdrawalOperations(withdrawal, "Insert").SuccessFlag);

            // 100 - 40 = 60 USD remains.
            Assert.Equal(60m, TestDatabase.Balance(account, "AmountInUSD"));
            // Only the USD row was saved, since the ZAR amount was 0.
            Assert.Equal(40m, bl.GetAllWithdrawals().Single(w => w.AccountNo == account).WithdrawalDetails.Single().Amount);
            Assert.Equal(account, bl.GetByID(withdrawal.WithDrawalID).AccountNo);
            // The words come from Rows, which writes the amount followed by the code.
            Assert.Equal("40 USD", new WithdrawalDetailBL().GetWithdrawalDetailsByWithDrawalID(withdrawal.WithDrawalID).Single().AmountInWords);
        }

        [Fact]
        public void Withdrawal_OfTwoRowsWhoseSumExceedsTheBalanceOrWithoutUser_IsRefusedWithAMessage()
        {
            long account = TestDatabase.NewCustomer("Two rows");
            TestDatabase.Deposit(account, 25, 0);
            // There are two USD rows, 10 and 20. Each fits in the 25 USD balance, but their sum of
            // 30 does not.
            var rows = TestDatabase.Rows<WithdrawalDetail>(10, 0).Concat(TestDatabase.Rows<WithdrawalDetail>(20, 0)).ToList();

            Feedback feedback = new WithdrawalBL().WithdrawalOperations(new Withdrawal { AccountNo = account, CreatedBy = "teller", WithdrawalDetails = rows }, "Insert");
            Assert.Equal(FeedbackMessage.InsuficientAmountToWithdrawMsg, feedback.ReturnMessage);
            // The refused withdrawal saved nothing, so the balance stays at 25.
            Assert.Equal(25m, TestDatabase.Balance(account, "AmountInUSD"));
            Feedback noUser = new WithdrawalBL().WithdrawalOperations(new Withdrawal { AccountNo = account, WithdrawalDetails = TestDatabase.Rows<WithdrawalDetail>(1, 0) }, "Insert");
            // A missing CreatedBy is reported with a message naming the user.
            Assert.Contains("Withdrawals must be associated with the user taking the action!", noUser.ReturnMessage);
        }

        [Fact]
        public void Transfer_IsSavedAndReadWithDetails_AndOneToTheSameAccountIsRefused()
        {
            long from = TestDatabase.NewCustomer("Sender"), to = TestDatabase.NewCustomer("Receiver");
            TestDatabase.Deposit(from, 100, 100);
            var bl = new TransferBL();
            // The sender has 100 USD and 100 ZAR, enough for 25 USD and 10 ZAR.
            var transfer = new Transfer { FromAccount = from, ToAccount = to, CreatedBy = "teller", TransferDetails = TestDatabase.Rows<TransferDetail>(25, 10) };

            Assert.True(bl.TransferOperations(transfer, "Insert").SuccessFlag);
            // On TransferBL, GetAllWithdrawals returns transfers, each with its detail rows.
            Assert.Equal(new[] { 25m, 10m }, bl.GetAllWithdrawals().Single(t => t.TransferID == transfer.TransferID).TransferDetails.Select(d => d.Amount));
            Assert.Equal(to, bl.GetByID(transfer.TransferID).ToAccount);
            Assert.Equal(2, new TransferDetailBL().GetTransferDetailsByTransferID(transfer.TransferID).Count);
            // The receiver had nothing before, so its USD balance is the 25 received.
            Assert.Equal(25m, TestDatabase.Balance(to, "AmountInUSD"));

            // A transfer to the sending account is refused.
            Feedback self = bl.TransferOperations(new Transfer { FromAccount = from, ToAccount = from, CreatedBy = "teller", TransferDetails = TestDatabase.Rows<TransferDetail>(1, 0) }, "Insert");
            Assert.False(self.SuccessFlag);
            // Only the first transfer was saved.
            Assert.Single(bl.GetAll(), t => t.FromAccount == from);
        }

        [Fact]
        public void Transfer_WithoutUserOrRowsOrToAnUnknownAccount_IsRefusedWithAMessageAndNotSaved()
        {
            long from = TestDatabase.NewCustomer("No user"), to = TestDatabase.NewCustomer("No user receiver");
            TestDatabase.Deposit(from, 100, 0);
            var bl = new TransferBL();

            // A missing user and missing details each get their own exact message.
            Feedback noUser = bl.TransferOperations(new Transfer { FromAccount = from, ToAccount = to, TransferDetails = TestDatabase.Rows<TransferDetail>(10, 0) }, "Insert");
            Assert.False(noUser.SuccessFlag);
            Assert.Equal("Transfers must be associated with the user taking the action!", noUser.ReturnMessage);
            Feedback noRows = bl.TransferOperations(new Transfer { FromAccount = from, ToAccount = to, CreatedBy = "teller" }, "Insert");
            Assert.Equal("Transfers must be associated with details!", noRows.ReturnMessage);
            // An account number of -5 matches no customer, so the save fails with MessageType
            // Error.
            Feedback unknownReceiver = new TransferBL().TransferOperations(new Transfer { FromAccount = from, ToAccount = -5, CreatedBy = "teller", TransferDetails = TestDatabase.Rows<TransferDetail>(10, 0) }, "Insert");
            Assert.Equal(MessageType.Error.ToString(), unknownReceiver.MessageType);
            // None of the three refused transfers was saved.
            Assert.DoesNotContain(new TransferBL().GetAll(), t => t.FromAccount == from);
        }

        [Fact]
        public void Statements_KeepOnlyTheRowsOfTheDaysAndAccountAskedFor()
        {
            long account = TestDatabase.NewCustomer("Statement A"), other = TestDatabase.NewCustomer("Statement B");
            Deposit old = TestDatabase.Deposit(account, 500, 0);
            // Backdates the first deposit by three days so that the date range can leave it out.
            TestDatabase.Sql("UPDATE deposit SET created_date = created_date - interval '3 days' WHERE deposit_id = $1", old.DepositID);
            Deposit recent = TestDatabase.Deposit(account, 7, 8);
            TestDatabase.Deposit(other, 9, 0);
            var withdrawal = new Withdrawal { AccountNo = account, CreatedBy = "teller", WithdrawalDetails = TestDatabase.Rows<WithdrawalDetail>(2, 0) };
            new WithdrawalBL().WithdrawalOperations(withdrawal, "Insert");
            DateTime today = DateTime.Today;

            // Yesterday to today with the account filter gives only the recent deposit's two rows,
            // 7 USD and 8 ZAR. The old 500 and the other account's 9 fall out.
            var deposits = new DepositBL().GetDepositStatement(today.AddDays(-1), today, account);
            Assert.Equal(new[] { 7m, 8m }, deposits.Select(d => d.Amount));
            Assert.All(deposits, d => Assert.Equal(recent.DepositID, d.DepositID));
            Assert.Equal("Statement A", deposits[0].CustomerName);
            // With null dates no date filter applies, and all three rows of the account come back,
            // oldest first.
            Assert.Equal(new[] { 500m, 7m, 8m }, new DepositBL().GetDepositStatement(null, null, account).Select(d => d.Amount));
            Assert.Equal(withdrawal.WithDrawalID, new WithdrawalBL().GetWithdrawalStatement(today, today, account).Single().WithDrawalID);
            // Five days ago to yesterday holds no withdrawal, since the only one was made today.
            Assert.Empty(new WithdrawalBL().GetWithdrawalStatement(today.AddDays(-5), today.AddDays(-1), account));
        }

        [Fact]
        public void SidebarBalances_AreDepositsMinusWithdrawalsPerCurrency()
        {
            long a = TestDatabase.NewCustomer("Sidebar A"), b = TestDatabase.NewCustomer("Sidebar B");
            // Totals span every account in the shared database, so the test records them first and
            // checks only the change.
            var before = new DashboardBL().GetSidebarBalanceInfo().ToDictionary(d => d.CurrencyCode, d => d.Balance);
            TestDatabase.Deposit(a, 10, 20);
            new WithdrawalBL().WithdrawalOperations(new Withdrawal { AccountNo = a, CreatedBy = "teller", WithdrawalDetails = TestDatabase.Rows<WithdrawalDetail>(4, 0) }, "Insert");
            // A transfer moves money between customers, so it leaves both totals unchanged.
            new TransferBL().TransferOperations(new Transfer { FromAccount = a, ToAccount = b, CreatedBy = "teller", TransferDetails = TestDatabase.Rows<TransferDetail>(1, 1) }, "Insert");

            var after = new DashboardBL().GetSidebarBalanceInfo();
            Assert.Equal(new[] { "USD", "ZAR" }, after.Select(d => d.CurrencyCode).Where(c => c != "EUR"));
            // USD changes by 10 - 4 = 6 and ZAR by 20. EUR is filtered out above because the
            // currency test saves and deletes it in the same database.
            Assert.Equal(before["USD"] + 6, after.Single(d => d.CurrencyCode == "USD").Balance);
            Assert.Equal(before["ZAR"] + 20, after.Single(d => d.CurrencyCode == "ZAR").Balance);
        }
    }
}
