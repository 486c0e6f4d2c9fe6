#region using

using System;
using Galtarix.CEBPM.CPUServer.Core.Licensing;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
using Galtarix.CEBPM.DataLayer.Api;

#endregion

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces
{
    /// <summary>
    ///   base for CS-PP activities
    /// Those activities do not have the liberty to comunicate with the external system by themselves.
    /// All the interractions with those systems must be done using the ResourceServer that will create a job
    /// Also, all the operations using the data model have to get a lock first - this will prevent
    /// part of the data to change while the huge CS-PP job is executing (the job can have from several hours
    /// to a day)
    /// </summary>
    public abstract class CSPPDocumentExecution : DocumentExecution
    {
        /// <summary>
        /// execute the activity using the given service process
        /// </summary>
        public abstract void Execute(IServiceProcess serviceProcess);

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        protected CSPPDocumentExecution(IExecutionStep parentStep, IDocument document, DateTime dueDate, short priority)
        {
            // The parent step must not be null because the repository, tenant and licensing
            // lookups all go through it.
            if (parentStep == null) throw new ArgumentNullException("parentStep");
            if (document == null) throw new ArgumentNullException("document");

            ParentStep = parentStep;
            Document = document;
            ActivityDueDate = dueDate;
            ActivityPriority = priority;
        }

        #endregion

        /// <summary>
        /// Sealed so derived activities cannot override these values; they are set once from the
        /// constructor arguments.
        /// </summary>
        public override sealed IExecutionStep ParentStep { get; protected set; }
        public override sealed IDocument Document { get; protected set; }
        public override sealed DateTime ActivityDueDate { get; protected set; }
        public override sealed short ActivityPriority { get; protected set; }
        
        /// <summary>
        /// get the data layer
        /// </summary>
        public IRepository Repository
        {
            // The data layer always comes from the parent task, so every CS-PP step under one task
            // shares the same repository.
            get { return ParentStep.ParentTask.Repository; }
        }

        /// <summary>
        /// get the volume licensing support interface
        /// </summary>
        protected IVolumeLicensingSupport VolumeLicensingSupport
        {
            // Yields null when the parent task is not an IActivityExecution, so the licensing
            // helpers below must tolerate a missing licensing interface.
            get { return (ParentStep.ParentTask as IActivityExecution)?.VolumeLicensingSupport; }
        }

        /// <summary>
        /// Checks for Kta Page counting license availability.
        /// </summary>
        protected void CheckForPageLicenseAvailability()
        {
            // When no licensing support is available the check is skipped, so processing continues
            // without any licence check; with support present, the check is against the parent
            // task's tenant.
            VolumeLicensingSupport?.CheckForLicenseAvailability(LicenseCode.KtaImaging, ParentStep.ParentTask.Tenant);
        }

        /// <summary>
        /// Register Kta page license usage.
        /// </summary>
        /// <param name="pageId">Page Id</param>
        protected void DecreasePageVolumeLicense(Guid pageId)
        {
            // Skipped when no licensing support is available, so the page's usage is then never
            // recorded. It is recorded per page id under the imaging licence code, after the
            // availability check.
            VolumeLicensingSupport?.RegisterPageLicenseUsage(pageId, LicenseCode.KtaImaging);
        }
    }
}
