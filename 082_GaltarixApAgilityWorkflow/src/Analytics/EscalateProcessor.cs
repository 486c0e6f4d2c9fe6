/*
 * Moves an invoice's pending approval activity up the approval hierarchy to the next approver
 * after the current owner, then records the new owner and an "Escalate" history entry. Escalate
 * checks the invoice, its current owner, the escalate privilege, the pending approval activity and
 * the next approver in turn, and throws before anything is changed if any check fails. The
 * hierarchy accessor is created lazily on first use unless one was injected beforehand.
 */
using System;
using System.Diagnostics;
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model.Data;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Workflow.Analytics
{
    public class EscalateProcessor : ServiceProcessor
    {
        private ApprovalHierarchyDbAccessor hierarchyAccessor;

        public EscalateProcessor(string sessionId) : base(sessionId)
        {
        }

        public void Escalate(int invoiceId, string userComment)
        {
            // The activity lookup below always uses the "Approval" state rather than the invoice's
            // current state, so only approval work can be escalated.
            InvoiceWorkflowData invoice = ReadInvoiceWorkflowData(invoiceId, true);
            VerifyInvoice(invoice, true, true, true);
            if (invoice.CurrentOwnerId == null)
            {
                throw new Exception(string.Format("Current owner is not set for invoice {0}", invoiceId));
            }
            int businessUnitId = (int)invoice.BusinessUnitId;
            string privilege = PrivilegeNames.EscalateInvoices;
            CheckPrivilegeAndThrowException(businessUnitId, privilege);
            LiveActivityInfo activityInfo = FindPendingActivity(businessUnitId, "Approval", invoice.JobId);
            if (activityInfo == null)
            {
                throw new Exception(string.Format("No manual activity that can be escalated found for invoice with id {0}",
                    invoiceId));
            }
            // The next approver is resolved relative to the current owner within the same business
            // unit.
            string nextApprover = HierarchyAccessor.ReadNextApprover(businessUnitId, invoice.CurrentOwnerId);
            if (string.IsNullOrEmpty(nextApprover))
            {
                throw new Exception(string.Format("Next approver wasn't found for approver {0}", invoice.CurrentOwnerId));
            }
            Trace.TraceInformation(string.Format("Next approver is {0}", nextApprover));
            // The activity is reassigned before the owner field changes, so a failed reassignment
            // leaves the stored owner untouched and writes no history.
            ReassignActivity(activityInfo.JobId, activityInfo.NodeId, activityInfo.EmbeddedProcessCount, nextApprover);
            ChangeInvoiceOwner(invoiceId, nextApprover);
            Trace.TraceInformation(string.Format("Invoice {0} escalated", invoiceId));
            if (string.IsNullOrEmpty(userComment))
            {
                userComment = "Invoice has been escalated";
            }
            // History is written only after both updates succeed; an empty or null comment is
            // replaced with a default text.
            WriteHistory(invoice.Id, "Approval", "Escalate", CurrentUserName, userComment, "Success");
        }

        /// <summary>
        /// Sets ApprovalHierarchyDbAccessor. Intended for unit testing purposes
        /// </summary>
        public void SetHierarchyAccessor(ApprovalHierarchyDbAccessor accessor)
        {
            hierarchyAccessor = accessor;
        }

        /// <summary>
        /// Gets ApprovalHierarchyDbAccessor instance
        /// </summary>
        private ApprovalHierarchyDbAccessor HierarchyAccessor
        {
            // An accessor passed to SetHierarchyAccessor before the first call takes the place of
            // the default one built from the connection provider.
            get { return hierarchyAccessor ?? (hierarchyAccessor = new ApprovalHierarchyDbAccessor(ServiceContext.ApaConnectionProvider)); }
        }
    }
}
