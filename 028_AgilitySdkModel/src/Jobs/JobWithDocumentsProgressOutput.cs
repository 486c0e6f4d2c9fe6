/*
 * Reports progress for a document-based job: its identity, its status, summaries of pending manual
 * activities, and the document and folder ids. Initialize runs from the constructor and supplies
 * every member, so the conversions can use them without null checks. ConvertToCoreModel builds a
 * new core JobWithDocumentsProgressOutput. ConvertFromCoreModel writes a core object back into
 * this instance, converting JobIdentity and the activities in place.
 */
#region Namespaces

using System.Runtime.Serialization;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Table Class for Process Instance
    /// </summary>
    [DataContract(Name = "JobWithDocumentsProgressOutput", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class JobWithDocumentsProgressOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobWithDocumentsProgressOutput>
    {
        #region Constructor

        public JobWithDocumentsProgressOutput()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember(Name = "JobIdentity", IsRequired = false, Order = 1)]
        public JobIdentity JobIdentity
        {
            get;
            set;
        }

        [DataMember(Name = "ManualPendingActivities", IsRequired = false, Order = 2)]
        public JobActivitySummaryCollection ManualPendingActivities
        {
            get;
            set;
        }

        [DataMember(Name = "JobStatus", IsRequired = false, Order = 3)]
        public JobStatus JobStatus
        {
            get;
            set;
        }

        [DataMember(Name = "DocumentId", IsRequired = false, Order = 4)]
        public string DocumentId
        {
            get;
            set;
        }

        [DataMember(Name = "FolderId", IsRequired = false, Order = 5)]
        public string FolderId
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData { get; set; }
        #endregion Public Proprties
        #region Public Methods

        public DalsaTix.Core.Model.Jobs.JobWithDocumentsProgressOutput ConvertToCoreModel()
        {
            var converterCoreModel = new DalsaTix.Core.Model.Jobs.JobWithDocumentsProgressOutput();
            // Status is mapped through its integer value; JobStatus and JobIdentity are read
            // without null checks and must be set.
            converterCoreModel.JobStatus = (DalsaTix.Core.Model.Enumerations.JobStatus)(int)JobStatus.Value;
            converterCoreModel.JobIdentity = JobIdentity.ConvertToCoreModel();
            // Converted summaries go into the existing ManualPendingActivities collection of the
            // new core object; a null SDK collection adds none.
            if (ManualPendingActivities != null)
            {
                foreach (var jobActivity in ManualPendingActivities.ConvertToCoreModel())
                {
                    converterCoreModel.ManualPendingActivities.Add(jobActivity);
                }
            }
            converterCoreModel.DocumentId = DocumentId;
            converterCoreModel.FolderId = FolderId;

            return converterCoreModel;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobWithDocumentsProgressOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // JobStatus is replaced by a fresh object, while JobIdentity is filled in place.
            JobStatus = new JobStatus();
            JobStatus.ConvertFromCoreModel(coreModelObject.JobStatus);
            JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            // A null or empty core list leaves the current summaries in place.
            if (coreModelObject.ManualPendingActivities != null && coreModelObject.ManualPendingActivities.Count > 0)
            {
                ManualPendingActivities.ConvertFromCoreModel(coreModelObject.ManualPendingActivities);
            }
            // The ids are copied as given, so a null from the core object replaces the
            // empty-string defaults.
            DocumentId = coreModelObject.DocumentId;
            FolderId = coreModelObject.FolderId;
        }

        #endregion

        #region private methods

        private void Initialize()
        {
            JobIdentity = new JobIdentity();
            // Ids start as empty strings rather than null. DataContractSerializer does not call
            // the constructor, so deserialized instances get only what the message carries.
            DocumentId = string.Empty;
            FolderId = string.Empty;
            ManualPendingActivities = new JobActivitySummaryCollection();
            JobStatus = new JobStatus();
        }

        #endregion
    }
}
