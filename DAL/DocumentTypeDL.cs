/*
 * Reads and writes the document_type table. Reads go through DbHelper.Query.
 * DocumentTypeOperations runs one statement per operation on its own connection, without a
 * transaction, and reports the outcome through DbHelper.Response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BOL;
using Npgsql;

namespace DAL
{
    public static class DocumentTypeDL
    {
        const string Select = "SELECT document_type_id, document_type_name FROM document_type";

        public static List<DocumentType> GetAll()
        {
            return DbHelper.Query(Select + " ORDER BY document_type_id", Map);
        }

        public static DocumentType GetByID(long DocumentTypeID)
        {
            // Null when no type has this key.
            return DbHelper.Query(Select + " WHERE document_type_id = $1", Map, DocumentTypeID).FirstOrDefault();
        }

        /// <summary>
        /// Insert sets DocumentTypeID to the key that the database gives.
        /// </summary>
        public static ResponseMessage DocumentTypeOperations(DocumentType documentType, string Op)
        {
            // Starts at 1 because Insert reads back a key instead of a row count, so an insert
            // that returns reports success; Update and Delete overwrite it with the real count.
            int rows = 1;
            using (var connection = DbHelper.OpenConnection())
            {
                switch (Op)
                {
                    case "Insert":
                        documentType.DocumentTypeID = DbHelper.InsertReturningID(connection, null, "INSERT INTO document_type (document_type_name) VALUES ($1) RETURNING document_type_id", documentType.DocumentTypeName);
                        break;
                    case "Update":
                        // Unlike the currency update, $1 is the name and $2 the key.
                        rows = DbHelper.Execute(connection, null, "UPDATE document_type SET document_type_name = $1 WHERE document_type_id = $2", documentType.DocumentTypeName, documentType.DocumentTypeID);
                        break;
                    case "Delete":
                        // Reports OperationFailedMsg when no type has this key.
                        rows = DbHelper.Execute(connection, null, "DELETE FROM document_type WHERE document_type_id = $1", documentType.DocumentTypeID);
                        break;
                    default:
                        // Thrown before any statement runs; the using block still closes the
                        // connection.
                        throw new ArgumentException("Unknown operation: " + Op);
                }
            }
            // Built after the connection is closed.
            return DbHelper.Response(rows, Op);
        }

        static DocumentType Map(NpgsqlDataReader r)
        {
            // Column order follows Select: 0 is the key, 1 the name.
            return new DocumentType { DocumentTypeID = r.GetInt64(0), DocumentTypeName = r.GetString(1) };
        }
    }
}
