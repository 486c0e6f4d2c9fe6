/*
 * Base class for session-bound invoice workflow operations. It keeps the session ID and creates a
 * ServiceContext from it on first use. From that context it lazily builds the invoice, history,
 * privilege and activity helpers that subclasses reach through protected members. The protected
 * helpers read and validate invoices, check privileges, locate KTA activities, reassign them,
 * change owners and write history. The setters replace any of these dependencies, and Dispose
 * releases the context if one exists.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.Data;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Workflow
{
    public class ServiceProcessor : IDisposable
    {
        /// <summary>
        /// Used only when ServiceContext has to create a context on first access.
        /// </summary>
        private readonly string sessionId;
        private ServiceContext serviceContext;
        private InvoiceDbAccessor invoiceAccessor;
        private PrivilegeControl privilegeControl;
        private ActivityLocator activityLocator;
        private InvoiceHistoryDbAccessor invoiceHistoryAccessor;

        public ServiceProcessor(string sessionId)
        {
            this.sessionId = sessionId;
        }

        public ServiceContext ServiceContext
        {
            get
            {
                // Every later read returns the same context, so all helpers built from it share
                // one session.
                return serviceContext ?? (serviceContext = new ServiceContext(sessionId));
            }
        }

        /// <summary>
        /// Call this before reading any helper property: helpers already built keep the context
        /// they were created with.
        /// </summary>
        public void SetServiceContext(ServiceContext context)
        {
            this.serviceContext = context;
        }

        public void SetInvoiceAccessor(InvoiceDbAccessor accessor)
        {
            this.invoiceAccessor = accessor;
        }

        public void SetPrivilegeControl(PrivilegeControl control)
        {
            this.privilegeControl = control;
        }

        public void SetActivityLocator(ActivityLocator locator)
        {
            this.activityLocator = locator;
        }

        public void SetInvoiceHistoryAccessor(InvoiceHistoryDbAccessor accessor)
        {
            this.invoiceHistoryAccessor = accessor;
        }

        /// <summary>
        /// Only the context is disposed, including one supplied through SetServiceContext; if no
        /// context was ever created or set, nothing happens.
        /// </summary>
        public virtual void Dispose()
        {
            serviceContext?.Dispose();
        }

        /// <summary>
        /// These read the ServiceContext property, so the context is created on first use if
        /// SetServiceContext has not supplied one.
        /// </summary>
        protected string CurrentResourceId => ServiceContext.CurrentResourceId;
        protected string CurrentUserName => ServiceContext.CurrentResourceName;

        protected InvoiceDbAccessor InvoiceAccessor
        {
            get
            {
                return invoiceAccessor ?? (invoiceAccessor
                    = new InvoiceDbAccessor(ServiceContext.ApaConnectionProvider));
            }
        }

        protected PrivilegeControl PrivilegeControl
        {
            get
            {
                // Built from the same ServiceContext, so privilege checks use the session's
                // current resource.
                return privilegeControl ?? (privilegeControl
                    = new PrivilegeControl(ServiceContext));
            }
        }

        protected ActivityLocator ActivityLocator
        {
            get
            {
                // This passes the ServiceContext property, so the context is created first when it
                // does not exist yet.
                return activityLocator ?? (activityLocator
                    = new ActivityLocator(ServiceContext));
            }
        }

        protected InvoiceHistoryDbAccessor InvoiceHistoryAccessor
        {
            get
            {
                return invoiceHistoryAccessor ?? (invoiceHistoryAccessor
                    = new InvoiceHistoryDbAccessor(ServiceContext.ApaConnectionProvider));
            }
        }

        protected void CheckBusinessUnitId(InvoiceWorkflowData invoice)
        {
            if (!invoice.BusinessUnitId.HasValue)
            {
                throw new AnalyticsException("The business unit is not selected for invoice");
            }
        }

        /// <summary>
        /// Here "alive" means only that the invoice has a job ID; the job's state in KTA is not
        /// queried.
        /// </summary>
        protected void CheckInvoiceIsAlive(InvoiceWorkflowData invoice)
        {
            if (invoice.JobId == null)
            {
                throw new AnalyticsException("KTA Job ID isn't set for invoice."
                    + " A live KTA job should execute for this invoice.");
            }
        }

        protected string GetJobId(int invoiceId)
        {
            return InvoiceAccessor.ReadApaJobId(invoiceId);
        }

        protected bool CheckPrivilege(int unitId, string privilege)
        {
            return PrivilegeControl.CheckCurrentUserHasPrivilege(unitId, privilege);
        }

        protected void CheckPrivilegeAndThrowException(int unitId, string privilege)
        {
            if (!CheckPrivilege(unitId, privilege))
            {
                throw new AnalyticsException($"User doesn't have privilege '{privilege}'");
            }
        }

        /// <summary>
        /// With mustExist false a missing invoice returns null, and callers must test for it before
        /// passing it to VerifyInvoice.
        /// </summary>
        protected InvoiceWorkflowData ReadInvoiceWorkflowData(int invoiceId, bool mustExist)
        {
            var invoice = InvoiceAccessor.ReadWorkflowData(invoiceId);
            if (mustExist && invoice == null)
            {
                throw new AnalyticsException($"Invoice with id {invoiceId} doesn't exist");
            }
            return invoice;
        }

        /// <summary>
        /// Checks run in a fixed order, job first, then business unit, then hold, and the first
        /// failing check throws AnalyticsException.
        /// </summary>
        protected void VerifyInvoice(InvoiceWorkflowData invoice, bool mustBeAlive, bool checkBusinessUnitSet, bool checkNotOnHold)
        {
            if (mustBeAlive)
            {
                CheckInvoiceIsAlive(invoice);
            }

            if (checkBusinessUnitSet)
            {
                CheckBusinessUnitId(invoice);
            }

            if (checkNotOnHold)
            {
                CheckInvoiceIsNotOnHold(invoice);
            }
        }

        protected bool IsInvoiceOnHold(InvoiceWorkflowData invoice)
        {
            // This is an exact, case-sensitive comparison with "HOLD"; a null status counts as not
            // on hold.
            return invoice.InvoiceStatus == "HOLD";
        }

        protected void CheckInvoiceIsNotOnHold(InvoiceWorkflowData invoice)
        {
            if (IsInvoiceOnHold(invoice))
            {
                throw new AnalyticsException("The invoice is on hold");
            }
        }

        protected LiveActivityInfo FindPendingActivity(int unitId, string operation, string invoiceJobId)
        {
            return ActivityLocator.FindPendingActivity(unitId, operation, invoiceJobId);
        }

        protected LiveActivityInfo FindManualActivityInCurrentProcess(int unitId, string operation, string invoiceJobId)
        {
            return ActivityLocator.FindManualActivityInCurrentProcess(unitId, operation, invoiceJobId);
        }

        /// <summary>
        /// The activity is identified by job, node and embedded process count, and KTA receives a
        /// collection holding only this one resource.
        /// </summary>
        protected void ReassignActivity(string jobId, short nodeId, short embeddedProcessCount, string resourceId)
        {
            var activityIdentity = new Agility.Sdk.Model.Activities.JobActivityIdentity
            { JobId = jobId, NodeId = nodeId, EmbeddedProcessCount = embeddedProcessCount };
            var resource = new Agility.Sdk.Model.Resources.ResourceIdentity { Id = resourceId };
            var resources = new Agility.Sdk.Model.Resources.ResourceIdentityCollection { resource };
            ServiceContext.KtaContext.UpdateActivityResources(activityIdentity, resources);
        }

        protected void ChangeInvoiceOwner(int invoiceId, string resourceId)
        {
            // If the name lookup fails, the name is null and is still passed to the owner update.
            string resourceName = GetResourceName(resourceId);
            InvoiceAccessor.ChangeInvoiceOwner(invoiceId, resourceId, resourceName);
            Trace.TraceInformation($"Invoice owner is changed to {resourceName}({resourceId}) for invoice {invoiceId}");
        }

        /// <summary>
        /// Only FaultException is caught and logged, and it gives null; any other exception reaches
        /// the caller.
        /// </summary>
        protected string GetResourceName(string resourceId)
        {
            string result = null;
            try
            {
                result = ServiceContext.KtaContext.GetResourceName(resourceId);
            }
            catch (FaultException ex)
            {
                Trace.TraceWarning($"Fail to resolve resource id to resource name: {ex.Message}");
                Trace.TraceWarning($"Call stack: {ex.StackTrace}");
                // swallow possible exception
            }
            return result;
        }

        protected void WriteHistory(int invoiceId, string activityName,
            string actionTaken, string user, string comment, string status)
        {
            InvoiceHistoryAccessor.WriteHistoryRecord(invoiceId,
                activityName, actionTaken, user, comment, status);
        }
    }
}
