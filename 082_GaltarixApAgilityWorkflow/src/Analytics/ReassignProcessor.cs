using System;
using System.Diagnostics;
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Workflow.Analytics
{
    /// <summary>
    /// ReassignProcessor processes attempt to reassign invoice to other user. It looks up workflow activity for the current 
    /// workflow state and issues KTA ReassignJob API command.
    /// ReassignProcessor distinct reassign operation from regular KTA MSWF activity reassign since it can be triggered
    /// to the users with "entire flow" access permission- i.e. they can see reassign button on the invoice summary screen.
    /// Such users doesn't have to have current workflow state permission to reassign operation. 
    /// </summary>
    public class ReassignProcessor : ServiceProcessor
    {
        private WorkerWriter workerWriter;

        public ReassignProcessor(string sessionId) : base(sessionId)
        {
        }

        /// <summary>
        /// Reassigns KTA workflow activity to given resource and updates invoice owner
        /// </summary>
        /// <param name="invoiceId">Invoice id</param>
        /// <param name="resourceId">Resource Id to which activity and invoice should be reassigned</param>
        /// <param name="userComment">User-specified comment</param>
        public void Reassign(int invoiceId, string resourceId, string userComment)
        {
            InvoiceWorkflowData invoice = ReadInvoiceWorkflowData(invoiceId, true);
            VerifyInvoice(invoice, true, true, true);
            int businessUnitId = (int) invoice.BusinessUnitId;
            // The caller's own resource id needs only ReassignInvoices; any other target needs
            // ReassignAllInvoices. The comparison is case-insensitive, so an id differing only in
            // letter case counts as the caller.
            string privilege = IsCurrentUserResource(resourceId)
                ? PrivilegeNames.ReassignInvoices
                : PrivilegeNames.ReassignAllInvoices;
            CheckPrivilegeAndThrowException(businessUnitId, privilege);
            // The pending activity is looked up for whatever state the invoice is in now, so
            // reassign works for coding, exception and approval steps alike.
            LiveActivityInfo activityInfo = FindPendingActivity(businessUnitId, invoice.CurrentState, invoice.JobId);
            if (activityInfo == null)
            {
                throw new Exception(string.Format("No manual activity that can be reassigned found for invoice with id {0}",
                    invoiceId));
            }
            // Resolution happens only after the privilege and activity checks, so a name that
            // cannot be resolved fails after those checks have passed.
            resourceId = GetResourceIdFromName(invoiceId, resourceId);
            // The workflow activity is moved before the invoice owner changes; if the activity
            // reassign throws, ownership and history stay as they were.
            ReassignActivity(activityInfo.JobId, activityInfo.NodeId, activityInfo.EmbeddedProcessCount, resourceId);
            ChangeInvoiceOwner(invoiceId, resourceId);
            Trace.TraceInformation(string.Format("Invoice {0} reassigned", invoiceId));
            // An empty or null comment is replaced so that the history row always has text.
            if (string.IsNullOrEmpty(userComment))
            {
                userComment = "Invoice has been reassigned";
            }
            WriteHistory(invoice.Id, invoice.CurrentState, "Reassign", CurrentUserName, userComment, "Success");
        }

        /// <summary>
        /// Sets WorkerWriter. Intended for unit testing purposes
        /// </summary>
        /// <param name="writer">Instance of the WorkerWriter class</param>
        public void SetWorkerWriter(WorkerWriter writer)
        {
            workerWriter = writer;
        }

        /// <summary>
        /// Gets WorkerWriter for writing users available for reassign operation
        /// </summary>
        private WorkerWriter WorkerWriter
        {
            // Created lazily on first use unless a writer was injected through SetWorkerWriter.
            get { return workerWriter ?? (workerWriter = new WorkerWriter(ServiceContext.ApaConnectionProvider)); }
        }

        /// <summary>
        /// Checks if current resource is being reassigned
        /// </summary>
        private bool IsCurrentUserResource(string resourceId)
        {
            return string.Compare(ServiceContext.CurrentResourceId, resourceId, StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// Normally reassign client requests internal KTA resource id, so it doesn't require any processing,
        /// However if resource name or invalid resource id was passed, it needs to resolve passed value to resource id
        /// using either KTA OM resource API or look in the USER_LIST_FOR_REASSIGN table
        /// </summary>
        private string GetResourceIdFromName(int invoiceId, string resourceId)
        {
            // A non-null name means the value was already a valid resource id and is returned
            // unchanged.
            string resourceName = GetResourceName(resourceId);
            if (resourceName == null)
            {
                Trace.TraceInformation(string.Format(
                    "Resource with id = {0} not found. Supposing that resource name was passed. Looking for id", resourceId));
                resourceName = resourceId;
                // Falling back, the value is treated as a resource name.
                resourceId = GetResourceId(resourceName);
                if (resourceId == null)
                {
                    Trace.TraceInformation(string.Format(
                        "Resource with name {0} isn't found in KTA.  Trying to lookup in USER_LIST_FOR_REASSIGN table", resourceName
                    ));
                    // Last resort: the candidate list written for this session and invoice. It
                    // only holds rows if user selection ran in the same session beforehand.
                    resourceId = WorkerWriter.FindResourceId(ServiceContext.KtaContext.SessionId, invoiceId, resourceName);
                    if (resourceId != null)
                    {
                        Trace.TraceInformation(string.Format("Resource id {0} was found for {1}", resourceId, resourceName));
                  
                    }
                    else
                    {
                        // All three lookups failed, so the reassign stops before any workflow or
                        // owner change.
                        throw new Exception(string.Format("Resource id wasn't found for {0}. Operation can't be reassigned", resourceName));
                    }
                }
                else
                {
                    Trace.TraceInformation(string.Format("Resource id {0} was found for {1}", resourceId, resourceName));
                }
            }
            else
            {
                Trace.TraceInformation(string.Format("Resource with name {0} was found for resource id {1}", resourceName, resourceId));
            }
            return resourceId;
        }

        /// <summary>
        /// Returns null when the name cannot be resolved. A service fault is logged and swallowed
        /// so the caller can try the table lookup next; other exceptions still propagate.
        /// </summary>
        private string GetResourceId(string resourceName)
        {
            string resourceId = null;
            try
            {
                resourceId = ServiceContext.KtaContext.GetResourceIdFromName(resourceName);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                Trace.TraceWarning(string.Format("Fail to resolve resource name to resource id: {0}", ex.Message));
            }
            return resourceId;
        }
    }
}
