using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// FutureExtension
    /// </summary>
    [DataContract(Name = "SyncJobWithDocuments", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SyncJobWithDocuments: IExtensibleDataObject, ICoreModelConvertible<ServerCoreModel.SyncJobWithDocuments>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SyncJobWithDocuments()
        {
            // The constructor starts both ids as empty strings, so a fresh instance sends empty
            // text rather than null until a caller sets them.
            DocumentId = string.Empty;
            FolderId = string.Empty; 
        }

        /// <summary>
        /// Gets or sets Job Identity
        /// </summary>
        [DataMember(Name = "JobIdentity", Order = 1, IsRequired = false)]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets Document Id
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 2, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets Folder Id
        /// </summary>
        [DataMember(Name = "FolderId", Order = 3, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets Returned Document Fields
        /// </summary>
        [DataMember(Name = "ReturnedDocumentFields", Order = 4, IsRequired = false)]
        public DocumentFields2Collection ReturnedDocumentFields { get; set; }

        /// <summary>
        /// Gets or sets Returned Variables
        /// </summary>
        [DataMember(Name = "ReturnedVariables", Order = 5, IsRequired = false)]
        public VariableValueCollection ReturnedVariables{ get; set; }

        /// <summary>
        /// Gets or sets the extension data bag for this class. 
        /// </summary>
        public ExtensionDataObject ExtensionData 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Converts the Proxy data type to Server App Core data type
        /// </summary>
        /// <returns>SyncJobWithDocuments</returns>
        public ServerCoreModel.SyncJobWithDocuments ConvertToCoreModel()
        {
            // Each nested part is converted only when it is present. A null part stays null on the
            // core object instead of causing a NullReferenceException.
            var modelObject = new ServerCoreModel.SyncJobWithDocuments();
            if(JobIdentity != null)
            modelObject.JobIdentity = JobIdentity.ConvertToCoreModel();
            // The ids are copied as they are. A null set by a caller passes through unchanged.
            modelObject.DocumentId = DocumentId;
            modelObject.FolderId = FolderId;
            if(ReturnedDocumentFields != null)
            modelObject.ReturnedDocumentFields = ReturnedDocumentFields.ConvertToCoreModel<DalsaTix.Core.Model.Capture.DocumentFields2Collection>();
            if(ReturnedVariables != null)
            modelObject.ReturnedVariables = ReturnedVariables.ConvertToCoreModel<DalsaTix.Core.Model.Variables.VariableValueCollection>();
            return modelObject;
        }

        /// <summary>
        /// Converts the Server App Core model into Proxy data contract
        /// </summary>
        /// <param name="coreModelObject">SyncJobWithDocuments</param>
        /// <returns>SyncJobWithDocuments</returns>
        public void ConvertFromCoreModel(ServerCoreModel.SyncJobWithDocuments coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject != null)
            {
                // A new JobIdentity is created only when the core object has one. Otherwise the
                // existing value on this instance is left as it is.
                if (coreModelObject.JobIdentity != null)
                {
                    JobIdentity = new JobIdentity();
                    JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
                }
                DocumentId = coreModelObject.DocumentId;
                FolderId = coreModelObject.FolderId;
                // Each returned collection is rebuilt from a new instance, so converting twice
                // does not append to entries from an earlier conversion.
                if(coreModelObject.ReturnedDocumentFields != null)
                {
                    ReturnedDocumentFields = new DocumentFields2Collection();
                    ReturnedDocumentFields.ConvertFromCoreModel(coreModelObject.ReturnedDocumentFields);

                }
                if(coreModelObject.ReturnedVariables != null)
                {
                    ReturnedVariables = new VariableValueCollection();
                    ReturnedVariables.ConvertFromCoreModel(coreModelObject.ReturnedVariables);
                }                

            }
        }
    }

}
