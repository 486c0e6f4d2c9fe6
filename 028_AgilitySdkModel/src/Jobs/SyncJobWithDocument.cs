/*
 * Carries the result of a synchronous document job: its identity, the document and folder ids, the
 * returned document fields and the returned variables. Only the ids get defaults, so every other
 * member may be null, and both conversions check each nested value before converting it.
 * ConvertToCoreModel builds a new core SyncJobWithDocument. ConvertFromCoreModel replaces each
 * nested SDK object with a fresh one whenever the core object supplies a value.
 */
#region Namespaces

using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Capture;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Table Class for Sync Situation.
    /// </summary>
    [DataContract(Name = "SyncJobWithDocument", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SyncJobWithDocument : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.SyncJobWithDocument>
    {
        #region Constructor

        public SyncJobWithDocument()
        {
            // JobIdentity, ReturnedDocumentField and ReturnedVariables are left null here.
            DocumentId = string.Empty;
            FolderId = string.Empty;
        }

        #endregion
        #region Public Properties

        [DataMember(Name = "JobIdentity", IsRequired = false, Order = 1)]
        public JobIdentity JobIdentity
        {
            get;
            set;
        }

        [DataMember(Name = "DocumentId", IsRequired = false, Order = 2)]
        public string DocumentId
        {
            get;
            set;
        }

        [DataMember(Name = "FolderId", IsRequired = false, Order = 3)]
        public string FolderId
        {
            get;
            set;
        }

        /// <summary>
        /// On the wire this single DocumentFields2 is named ReturnedDocumentFields, after the
        /// plural contract name rather than the property.
        /// </summary>
        [DataMember(Name = "ReturnedDocumentFields", IsRequired = false, Order = 4)]
        public DocumentFields2 ReturnedDocumentField
        {
            get;
            set;
        }

        [DataMember(Name = "ReturnedVariables", IsRequired = false, Order = 5)]
        public VariableValueCollection ReturnedVariables
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        #region Public Methods

        public DalsaTix.Core.Model.Jobs.SyncJobWithDocument ConvertToCoreModel()
        {
            var syncjob = new DalsaTix.Core.Model.Jobs.SyncJobWithDocument();

            // Each nested value is converted only when set; otherwise the core member keeps the
            // value the core constructor gives it.
            if (this.JobIdentity != null)
            {
                syncjob.JobIdentity = this.JobIdentity.ConvertToCoreModel();
            }

            syncjob.DocumentId = DocumentId;
            syncjob.FolderId = FolderId;
            if (this.ReturnedDocumentField != null)
            {
                syncjob.ReturnedDocumentField = this.ReturnedDocumentField.ConvertToCoreModel();
            }

            if (ReturnedVariables != null)
            {
                // The converted collection is cast to the core VariableValueCollection type, and
                // the cast throws InvalidCastException if the result is not of that type.
                syncjob.ReturnedVariables = (DalsaTix.Core.Model.Variables.VariableValueCollection)ReturnedVariables.ConvertToCoreModel();
            }

            return syncjob;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.SyncJobWithDocument coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject != null)
            {
                // A fresh object is created before conversion, so any value held before is
                // discarded; a null core value leaves the current one in place.
                if (coreModelObject.JobIdentity != null)
                {
                    this.JobIdentity = new JobIdentity();
                    this.JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
                }
                // The ids are copied as given, so a null from the core object replaces the
                // empty-string defaults.
                DocumentId = coreModelObject.DocumentId;
                FolderId = coreModelObject.FolderId;

                if (coreModelObject.ReturnedDocumentField != null)
                {
                    ReturnedDocumentField = new DocumentFields2();
                    ReturnedDocumentField.ConvertFromCoreModel(coreModelObject.ReturnedDocumentField);
                }

                if (coreModelObject.ReturnedVariables != null)
                {
                    ReturnedVariables = new VariableValueCollection();
                    ReturnedVariables.ConvertFromCoreModel(coreModelObject.ReturnedVariables);
                }
            }
        }

        #endregion
    }
}
