namespace Agility.Sdk.Model.DocumentSet
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DocumentSet.JobDocumentSetStatus"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobDocumentSetStatus", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentSetStatus : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DocumentSet.JobDocumentSetStatus>
    {
        /// <summary>
        /// Gets or sets the valid.
        /// </summary>
        [DataMember(Name = "Valid", Order = 1, IsRequired = false)]
        public bool Valid { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        [DataMember(Name = "Comment", Order = 2, IsRequired = false)]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the job documents.
        /// </summary>
        [DataMember(Name = "JobDocuments", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Jobs.JobDocumentCollection JobDocuments { get; set; }

        /// <summary>
        /// Gets or sets the document rules status.
        /// </summary>
        [DataMember(Name = "DocumentRulesStatus", Order = 4, IsRequired = false)]
        public string DocumentRulesStatus { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DocumentSet.JobDocumentSetStatus ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DocumentSet.JobDocumentSetStatus();
            coreModelObject.Valid = this.Valid;
            coreModelObject.Comment = this.Comment;
            if (this.JobDocuments != null)
            {
                coreModelObject.JobDocuments = new DalsaTix.Core.Model.DocumentSet.JobDocumentCollection();
                this.JobDocuments.ConvertCollectionToCoreModel(coreModelObject.JobDocuments);
            }
            coreModelObject.DocumentRulesStatus = this.DocumentRulesStatus;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DocumentSet.JobDocumentSetStatus coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Valid = coreModelObject.Valid;
            this.Comment = coreModelObject.Comment;
            if (coreModelObject.JobDocuments != null)
            {
                this.JobDocuments = new Agility.Sdk.Model.Jobs.JobDocumentCollection();
                this.JobDocuments.ConvertFromCoreModel(coreModelObject.JobDocuments);
            }
            this.DocumentRulesStatus = coreModelObject.DocumentRulesStatus;
        }
    }
}
