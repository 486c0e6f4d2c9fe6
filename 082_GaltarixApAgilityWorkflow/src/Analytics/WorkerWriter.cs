/*
 * Stores and queries the per-session, per-invoice list of users offered for reassignment in the
 * USER_LIST_FOR_REASSIGN table. A caller clears the rows for a session and invoice with
 * ClearOldRecords, then inserts the new selection with WriteWorkers. FindResourceId later maps a
 * displayed resource name back to its resource id within that same session and invoice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Workflow.Analytics
{
    public class WorkerWriter : DatabaseAccessBase
    {
        public WorkerWriter(SqlConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public int ClearOldRecords(string sessionId, int invoiceId)
        {
            string commandText = "DELETE FROM USER_LIST_FOR_REASSIGN WHERE SESSION_ID = @SessionId AND INVOICE_ID = @InvoiceId";
            // Returns the count from ExecuteNonQuery, which is normally the number of rows
            // deleted; zero means no earlier list existed.
            return CreateExecutor().ExecuteNonQuery(commandText, command =>
            {
                AddParameter(command, "SessionId", sessionId);
                AddParameter(command, "InvoiceId", invoiceId);
            });
        }

        public void WriteWorkers(string sessionId, int invoiceId, IEnumerable<Worker> workers)
        {
            
            string commandText = @"
                INSERT INTO USER_LIST_FOR_REASSIGN(SESSION_ID, INVOICE_ID, RESOURCE_ID, RESOURCE_NAME, INSERT_TIME)
                VALUES(@SessionId, @InvoiceId, @ResourceId, @ResourceName, @InsertTime)
            ";
            // Captured once, so every row from one call carries the same insert time.
            DateTime insertTime = DateTime.Now;
            // The five parameters are created once; the second callback then fills them for each
            // worker, so the index order there must match the Add order here.
            CreateExecutor().InsertCollection(commandText, workers, command =>
            {
                command.Parameters.Add(new SqlParameter("@SessionId", SqlDbType.NVarChar));
                command.Parameters.Add(new SqlParameter("@InvoiceId", SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@ResourceId", SqlDbType.NVarChar));
                command.Parameters.Add(new SqlParameter("@ResourceName", SqlDbType.NVarChar));
                command.Parameters.Add(new SqlParameter("@InsertTime", SqlDbType.DateTime));
            }, (command, worker) =>
            {
                command.Parameters[0].Value = sessionId;
                command.Parameters[1].Value = invoiceId;
                command.Parameters[2].Value = worker.Id;
                command.Parameters[3].Value = worker.Name;
                command.Parameters[4].Value = insertTime;
            });
        }

        public string FindResourceId(string sessionId, int invoiceId, string resourceName)
        {
            string commandText = @"
                SELECT RESOURCE_ID 
                FROM USER_LIST_FOR_REASSIGN 
                WHERE SESSION_ID = @SessionId AND INVOICE_ID = @InvoiceId AND RESOURCE_NAME = @ResourceName";
            // ExecuteScalar reads the first column of the first row only, so if several rows share
            // the same name, just one id is returned.
            object res = CreateExecutor().ExecuteScalar(commandText, command =>
            {
                AddParameter(command, "SessionId", sessionId);
                AddParameter(command, "InvoiceId", invoiceId);
                AddParameter(command, "ResourceName", resourceName);
            });
            return GetStringValue(res);
        }
    }
}
