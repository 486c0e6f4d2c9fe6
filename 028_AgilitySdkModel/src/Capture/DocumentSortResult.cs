namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentSortResult"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentSortResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentSortResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentSortResult>
    {
        /// <summary>
        /// Gets or sets the all fields found.
        /// </summary>
        [DataMember(Name = "AllFieldsFound", Order = 1, IsRequired = false)]
        public bool AllFieldsFound { get; set; }

        /// <summary>
        /// Gets or sets the sorted documents.
        /// </summary>
        [DataMember(Name = "SortedDocuments", Order = 2, IsRequired = false)]
        public DocumentSummaryCollection SortedDocuments { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentSortResult ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentSortResult();
            coreModelObject.AllFieldsFound = this.AllFieldsFound;
            if (this.SortedDocuments != null)
            {
                coreModelObject.SortedDocuments = this.SortedDocuments.ConvertToCoreModel<DalsaTix.Core.Model.Capture.DocumentSummaryCollection>();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentSortResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AllFieldsFound = coreModelObject.AllFieldsFound;
            if (coreModelObject.SortedDocuments != null)
            {
                this.SortedDocuments = new DocumentSummaryCollection();
                this.SortedDocuments.ConvertFromCoreModel(coreModelObject.SortedDocuments);
            }
        }
    }
}
