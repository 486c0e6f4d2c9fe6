namespace Agility.Sdk.Model.DocumentSet
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DocumentSet.JobDocumentSet"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobDocumentSet", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentSet : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DocumentSet.JobDocumentSet>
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
        public DalsaTix.Core.Model.DocumentSet.JobDocumentSet ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DocumentSet.JobDocumentSet();
            coreModelObject.Valid = this.Valid;
            coreModelObject.Comment = this.Comment;
            if (this.JobDocuments != null)
            {
                // The SDK lists the documents without their document types: they come back as one
                // group with no type.
                var documents = new DalsaTix.Core.Model.DocumentSet.JobDocumentCollection();
                this.JobDocuments.ConvertCollectionToCoreModel(documents);
                coreModelObject.JobDocuments = new DalsaTix.Core.Model.DocumentSet.JobDocumentSetDocTypeCollection();
                coreModelObject.JobDocuments.Add(new DalsaTix.Core.Model.DocumentSet.JobDocumentSetDocType { Documents = documents });
            }
            if (this.DocumentRulesStatus != null)
            {
                coreModelObject.DocumentRulesStatus = new DalsaTix.Core.Model.DocumentSet.JobDocumentSetStatus { DocumentRulesStatus = this.DocumentRulesStatus };
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DocumentSet.JobDocumentSet coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Valid = coreModelObject.Valid;
            this.Comment = coreModelObject.Comment;
            if (coreModelObject.JobDocuments != null)
            {
                // The documents of every document type, in type order.
                this.JobDocuments = new Agility.Sdk.Model.Jobs.JobDocumentCollection();
                this.JobDocuments.ConvertFromCoreModel(coreModelObject.JobDocuments.Where(docType => docType.Documents != null).SelectMany(docType => docType.Documents));
            }
            if (coreModelObject.DocumentRulesStatus != null)
            {
                this.DocumentRulesStatus = coreModelObject.DocumentRulesStatus.DocumentRulesStatus;
            }
        }
    }
}
