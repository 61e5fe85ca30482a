/*
 * Checks customers against the shared test database. It covers saving and updating customers with
 * documents, which document the listing shows, and account balances worked out from deposits,
 * withdrawals and transfers in both directions.
 */
using System.Linq;
using BLL;
using BOL;
using Xunit;

namespace BLL.Tests
{
    [Collection("db")]
    public class CustomerTests
    {
        [Fact]
        public void Customers_AreSavedWithDocumentsAndListedWithTheLatestActiveOne()
        {
            var documentType = new DocumentType { DocumentTypeName = "ID card" };
            new DocumentTypeBL().DocumentTypeOperations(documentType, "Insert");
            var bl = new CustomerBL();
            var halima = new Customer { CustomerName = "Halima", DocumentDetails = new CustomerDocument { DocumentTypeID = documentType.DocumentTypeID, DocumentNo = "A-1" } };
            var yusuf = new Customer { CustomerName = "Yusuf", DocumentDetails = new CustomerDocument { DocumentTypeID = documentType.DocumentTypeID, DocumentNo = "B-1" } };

            Assert.Equal("Success", bl.CustomerOperations(halima, "Insert")._MessageType);
            Assert.Equal("Success", bl.CustomerOperations(yusuf, "Insert")._MessageType);
            // The update brings a new document; the old one is kept as inactive rather than
            // replaced.
            halima.CustomerName = "Halima Ali";
            halima.DocumentDetails = new CustomerDocument { DocumentTypeID = documentType.DocumentTypeID, DocumentNo = "A-2" };
            Assert.Equal("Success", bl.CustomerOperations(halima, "Update")._MessageType);

            Assert.Equal("Halima Ali", bl.GetByID(halima.CustomerID).CustomerName);
            var documents = new CustomerDocumentBL().GetDocumentsByCustomer(halima.CustomerID);
            // Documents come back oldest first, so A-1 is marked N and A-2 is marked Y.
            Assert.Equal(new[] { "N", "Y" }, documents.Select(d => d.IsActive));
            Assert.Equal("A-1", new CustomerDocumentBL().GetByID(documents[0].DocumentID).DocumentNo);

            var listed = bl.GetAllCustomersWithDocument();
            // The listing pairs each customer with the active document, here A-2 rather than A-1.
            Assert.Equal("A-2", listed.Single(c => c.CustomerID == halima.CustomerID).DocumentDetails.DocumentNo);
            Assert.Equal("B-1", listed.Single(c => c.CustomerID == yusuf.CustomerID).DocumentDetails.DocumentNo);
        }

        [Fact]
        public void AccountBalance_CountsDepositsWithdrawalsAndTransfersOutAndIn()
        {
            // Worked through, A gets 100 USD and 50 ZAR, loses 10 USD by withdrawal and 20 USD and
            // 5 ZAR to B, then gets 3 USD back. That gives 100 - 10 - 20 + 3 = 73 USD and 50 - 5 =
            // 45 ZAR.
            long a = TestDatabase.NewCustomer("Balance A"), b = TestDatabase.NewCustomer("Balance B");
            TestDatabase.Deposit(a, 100, 50);
            TestDatabase.Deposit(b, 30, 0.5m);
            Assert.True(new WithdrawalBL().WithdrawalOperations(new Withdrawal { AccountNo = a, CreatedBy = "teller", WithdrawalDetails = TestDatabase.Rows<WithdrawalDetail>(10, 0) }, "Insert").SuccessFlag);
            Assert.True(new TransferBL().TransferOperations(new Transfer { FromAccount = a, ToAccount = b, CreatedBy = "teller", TransferDetails = TestDatabase.Rows<TransferDetail>(20, 5) }, "Insert").SuccessFlag);
            Assert.True(new TransferBL().TransferOperations(new Transfer { FromAccount = b, ToAccount = a, CreatedBy = "teller", TransferDetails = TestDatabase.Rows<TransferDetail>(3, 0) }, "Insert").SuccessFlag);

            Assert.Equal(73m, TestDatabase.Balance(a, "AmountInUSD"));
            Assert.Equal(45m, TestDatabase.Balance(a, "AmountInZAR"));
            var all = new CustomerBL().GetAllAccountsWithBalance();
            object balanceB = all.Single(x => (long)x.GetType().GetProperty("AccountNo").GetValue(x) == b);
            // B has 30 + 20 - 3 = 47 USD and 0.5 + 5 = 5.5 ZAR. The entries are read by reflection
            // because their type is not named here.
            Assert.Equal(47m, TestDatabase.Amount(balanceB, "AmountInUSD"));
            Assert.Equal(5.5m, TestDatabase.Amount(balanceB, "AmountInZAR"));
            // An account with no rows gives zero rather than failing.
            Assert.Equal(0m, TestDatabase.Balance(999999, "AmountInUSD"));
        }
    }
}
