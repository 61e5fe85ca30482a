/*
 * Reads customer_document rows into CustomerDocument objects: all rows, one row by key, or one
 * customer's rows in key order.
 */
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    /// <summary>
    /// Reads customer documents; they are written by CustomerDL.CustomerOperations.
    /// </summary>
    public static class CustomerDocumentDL
    {
        const string Select = "SELECT document_id, customer_id, document_type_id, document_no, is_active, created_date FROM customer_document";

        public static List<CustomerDocument> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY document_id", Map);
        }

        public static CustomerDocument GetByID(long DocumentID)
        {
            // Null when the key is not found.
            return DbHelper.Query(Select + " WHERE document_id = $1", Map, DocumentID).FirstOrDefault();
        }

        public static List<CustomerDocument> GetDocumentsByCustomer(long CustomerID)
        {
            // Returns the customer's documents whether active or not; the list is empty when there
            // are none.
            return DbHelper.Query(Select + " WHERE customer_id = $1 ORDER BY document_id", Map, CustomerID);
        }

        /// <summary>
        /// DocumentNo goes through DbHelper.GetString because that column may be null; the other
        /// columns are read directly, and a null in them would throw.
        /// </summary>
        static CustomerDocument Map(NpgsqlDataReader r)
        {
            return new CustomerDocument
            {
                DocumentID = r.GetInt64(0),
                CustomerID = r.GetInt64(1),
                DocumentTypeID = r.GetInt64(2),
                DocumentNo = DbHelper.GetString(r, 3),
                IsActive = r.GetString(4),
                CreatedDate = r.GetDateTime(5)
            };
        }
    }
}
