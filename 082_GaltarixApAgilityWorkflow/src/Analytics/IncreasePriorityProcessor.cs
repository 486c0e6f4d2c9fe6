/*
 * Raises an invoice's priority for the session's user. It loads the invoice workflow data and
 * requires a business unit. It then checks that the current user holds the increase-priority
 * privilege on that unit, updates the priority, and records the action in the invoice history.
 */
using System.Diagnostics;

using Galtarix.ApAgility.Model;

namespace Galtarix.ApAgility.Workflow.Analytics
{
    public class IncreasePriorityProcessor : ServiceProcessor
    {
        public IncreasePriorityProcessor(string sessionId)
            : base(sessionId)
        { }

        public void IncreasePriority(int invoiceId, string userComment)
        {
            var invoice = ReadInvoiceWorkflowData(invoiceId, true);

            // Only the business-unit check is enabled, so an invoice with no live job or one on
            // hold still passes; reading BusinessUnitId.Value below depends on this check.
            VerifyInvoice(invoice, checkBusinessUnitSet: true, mustBeAlive: false, checkNotOnHold: false);

            var unitId = invoice.BusinessUnitId.Value;
            var privilege = PrivilegeNames.IncreaseInvoicePriority;
            CheckPrivilegeAndThrowException(unitId, privilege);

            InvoiceAccessor.IncreasePriority(invoiceId);
            Trace.TraceInformation(string.Format("Invoice priority for invoice {0} increased", invoiceId));

            if (string.IsNullOrEmpty(userComment))
            {
                // When the caller gives no comment, the history record gets this text instead of
                // an empty one.
                userComment = "Priority has been increased for invoice";
            }

            WriteHistory(invoice.Id, invoice.CurrentState, "Increase Priority", CurrentUserName, userComment, "Success");
        }
    }
}
