using System;
using System.Collections.Generic;
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Workflow.Analytics
{
    /// <summary>
    /// Builds the list of users who may take over an invoice task and stores it per session and
    /// invoice in USER_LIST_FOR_REASSIGN, where reassign can later resolve a name to an id.
    /// </summary>
    public class UserSelectorForReassign : ServiceProcessor
    {
        private WorkerWriter workerWriter;

        public UserSelectorForReassign(string sessionId) : base(sessionId)
        {
        }

        /// <summary>
        /// Selects users who can perform given operation (approve, code, exception_processing)
        /// for the invoice with the given id.
        /// </summary>
        /// <param name="invoiceId">Invoice id</param>
        /// <param name="operationId">Could be "Exception", "Approval", "Invoice Coding"</param>
        public virtual void SelectUsers(int invoiceId, string operationId)
        {
            IEnumerable<Worker> selection = SelectWorkers(invoiceId, operationId);
            WriteWorkers(invoiceId, selection);
        }

        /// <summary>
        /// Sets WorkerWriter. Intended for unit testing purposes
        /// </summary>
        /// <param name="writer">Instance of the WorkerWriter class</param>
        public void SetWorkerWriter(WorkerWriter writer)
        {
            workerWriter = writer;
        }

        private IEnumerable<Worker> SelectWorkers(int invoiceId, string operationId)
        {
            string role = GetRoleForOperation(operationId);
            return PrivilegeControl.SelectWorkersWithRoleForInvoice(invoiceId, role);
        }

        /// <summary>
        /// Gets KTA MSWF role required for performing operation.
        /// </summary>
        private string GetRoleForOperation(string operationId)
        {
            // Matching is exact and case-sensitive; any other operation name, including null,
            // throws.
            if (operationId == "Invoice Coding")
            {
                return "coder";
            }
            if (operationId == "Exception")
            {
                return "exception_processor";
            }
            if (operationId == "Approval")
            {
                return "approver";
            }
            
            throw new Exception(string.Format(
                "Bad operation type {0} for reassign. Expected types are {1}, {2} and {3}",
                operationId, "Invoice Coding", "Approval", "Exception"));
        }

        /// <summary>
        /// Writes users into KTA OM table with the help of given worker writer
        /// </summary>
        /// <param name="invoiceId">Invoice id for which users are selected</param>
        /// <param name="workers">Users that are selected</param>
        private void WriteWorkers(int invoiceId, IEnumerable<Worker> workers)
        {
            // Clearing and writing share one connection scope, so a repeated selection replaces
            // the previous list for this session and invoice instead of adding duplicates.
            using (new SqlConnectionScope(ServiceContext.ApaConnectionProvider))
            {
                WorkerWriter workerWriter = CreateWorkerWriter();
                workerWriter.ClearOldRecords(ServiceContext.KtaContext.SessionId, invoiceId);
                workerWriter.WriteWorkers(ServiceContext.KtaContext.SessionId, invoiceId, workers);
            }
        }

        private WorkerWriter CreateWorkerWriter()
        {
            // Reuses the injected or previously created writer, so the same instance serves every
            // call.
            return workerWriter ?? (workerWriter = new WorkerWriter(ServiceContext.ApaConnectionProvider));
        }

    }
}
