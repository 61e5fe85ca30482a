/*
 * Plain data classes for currencies, document types, customers with their identity documents,
 * per-currency dashboard balances and users. They hold no logic; the DAL classes fill them when
 * reading and take their values when saving.
 */
using System;

namespace BOL
{
    public class Currency
    {
        public string CurrencyCode { get; set; }
        public string CurrencyName { get; set; }
    }

    public class DocumentType
    {
        public long DocumentTypeID { get; set; }
        public string DocumentTypeName { get; set; }
    }

    /// <summary>
    /// A customer's ID is the number of the account.
    /// </summary>
    public class Customer
    {
        public long CustomerID { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// CustomerDL's reader leaves this null. On save, CustomerDL.CustomerOperations writes it
        /// as the customer's single active document.
        /// </summary>
        public CustomerDocument DocumentDetails { get; set; }
    }

    public class CustomerDocument
    {
        public long DocumentID { get; set; }
        public long CustomerID { get; set; }
        public long DocumentTypeID { get; set; }
        public string DocumentNo { get; set; }
        /// <summary>
        /// Holds 'Y' or 'N' as CustomerDL writes it; the document added by the latest save is the
        /// one with 'Y'.
        /// </summary>
        public string IsActive { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class Dashboard
    {
        public string CurrencyCode { get; set; }
        public decimal Balance { get; set; }
    }

    public class User
    {
        public string UserID { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string UserStatus { get; set; }
    }
}
