/*
 * Runs a sample day against the database. It saves two currencies, a document type and two
 * customers, then a deposit for each, one withdrawal and one transfer. It then prints balances,
 * today's deposits and sidebar totals, and finally closes today's journal with the previewed
 * balances. Later steps depend on IDs that earlier inserts write back into their objects, so the
 * order of calls matters. On a database that already holds USD, ZAR or today's closed journal,
 * those saves print Error and the run carries on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BOL;

namespace Example
{
    /// <summary>
    /// Walks through a day at the exchange with the business layer, against the database that
    /// ENTERPRISE_DB names (default: the one db/setup.sh creates), printing what each call returns.
    /// </summary>
    class Program
    {
        static void Main()
        {
            Print("Currency USD", new CurrencyBL().CurrencyOperations(new Currency { CurrencyCode = "USD", CurrencyName = "US Dollar" }, "Insert"));
            Print("Currency ZAR", new CurrencyBL().CurrencyOperations(new Currency { CurrencyCode = "ZAR", CurrencyName = "South African Rand" }, "Insert"));
            // The insert fills passport.DocumentTypeID, which both customers' documents use.
            var passport = new DocumentType { DocumentTypeName = "Passport" };
            Print("Document type", new DocumentTypeBL().DocumentTypeOperations(passport, "Insert"));

            var amina = new Customer { CustomerName = "Amina Hassan", DocumentDetails = new CustomerDocument { DocumentTypeID = passport.DocumentTypeID, DocumentNo = "P-1001" } };
            var omar = new Customer { CustomerName = "Omar Ali", DocumentDetails = new CustomerDocument { DocumentTypeID = passport.DocumentTypeID, DocumentNo = "P-2002" } };
            // Each insert fills CustomerID, which is used as the account number below.
            Print("Customer " + amina.CustomerName, new CustomerBL().CustomerOperations(amina, "Insert"));
            Print("Customer " + omar.CustomerName, new CustomerBL().CustomerOperations(omar, "Insert"));

            Print("Deposit to " + amina.CustomerID, new DepositBL().DepositOperations(new Deposit
            {
                AccountNo = amina.CustomerID, CreatedBy = "teller", DepositDetails = new List<DepositDetail>
                {
                    new DepositDetail { CurrencyCode = "USD", Amount = 500, AmountInWords = "five hundred dollars" },
                    new DepositDetail { CurrencyCode = "ZAR", Amount = 1000, AmountInWords = "one thousand rand" }
                }
            }, "Insert"));
            Print("Deposit to " + omar.CustomerID, new DepositBL().DepositOperations(new Deposit
            {
                AccountNo = omar.CustomerID, CreatedBy = "teller", DepositDetails = new List<DepositDetail>
                {
                    new DepositDetail { CurrencyCode = "USD", Amount = 200, AmountInWords = "two hundred dollars" },
                    new DepositDetail { CurrencyCode = "ZAR", Amount = 300, AmountInWords = "three hundred rand" }
                }
            }, "Insert"));
            // Worked through, Amina ends with 500 - 50 - 100 = 350 USD and 1000 - 250 = 750 ZAR.
            // Omar ends with 300 USD and 550 ZAR. These figures count only this run's rows.
            Print("Withdrawal from " + amina.CustomerID, new WithdrawalBL().WithdrawalOperations(new Withdrawal
            {
                AccountNo = amina.CustomerID, CreatedBy = "teller",
                WithdrawalDetails = new List<WithdrawalDetail> { new WithdrawalDetail { CurrencyCode = "USD", Amount = 50, AmountInWords = "fifty dollars" } }
            }, "Insert"));
            Print("Transfer " + amina.CustomerID + " -> " + omar.CustomerID, new TransferBL().TransferOperations(new Transfer
            {
                FromAccount = amina.CustomerID, ToAccount = omar.CustomerID, CreatedBy = "teller", TransferDetails = new List<TransferDetail>
                {
                    new TransferDetail { CurrencyCode = "USD", Amount = 100, AmountInWords = "one hundred dollars" },
                    new TransferDetail { CurrencyCode = "ZAR", Amount = 250, AmountInWords = "two hundred and fifty rand" }
                }
            }, "Insert"));

            Console.WriteLine("Balances:");
            new CustomerBL().GetAllAccountsWithBalance().ForEach(b => Console.WriteLine("  " + b));
            Console.WriteLine("Deposits today:");
            // Today to today covers every deposit made today. Each detail row prints as its own
            // line, so each deposit here shows twice.
            new DepositBL().GetDepositStatement(DateTime.Today, DateTime.Today).ForEach(d => Console.WriteLine($"  #{d.DepositID} {d.CustomerName}: {d.Amount} {d.CurrencyCode}"));
            // The sidebar counts deposits minus withdrawals per currency, so the transfer leaves
            // it unchanged. On an empty database it shows 650 USD and 1300 ZAR.
            Console.WriteLine("Sidebar: " + string.Join(", ", new DashboardBL().GetSidebarBalanceInfo().Select(d => d.Balance + " " + d.CurrencyCode)));

            // The preview comes back as objects; once cast here, its rows become the posting's
            // rows below.
            var preview = new DailyPostingBL().PreviewBalancesBeforeJournalClosing().Cast<DailyPostingDetail>().ToList();
            Console.WriteLine("Preview: " + string.Join(", ", preview.Select(p => p.Amount + " " + p.CurrencyCode)));
            // Opens today's journal if it is missing; the result is an object, so it is cast.
            var journal = (Journal)new JournalBL().GetJournalIDAndJournalDate(DateTime.Today);
            Print("Close journal " + journal.JournalID, new DailyPostingBL().CloseDailyJournal(new DailyPosting { JournalID = journal.JournalID, JournalDate = journal.JournalDate, PostedBy = "manager", DailyPostingDetails = preview }));
        }

        static void Print(string what, ResponseMessage response)
        {
            // Only the first line of the message is printed.
            Console.WriteLine($"{what}: {response._MessageType}: {response._Message.Split('\n')[0]}");
        }

        static void Print(string what, Feedback feedback)
        {
            Console.WriteLine($"{what}: {(feedback.SuccessFlag ? "Success" : "Error")}: {feedback.ReturnMessage}");
        }
    }
}
