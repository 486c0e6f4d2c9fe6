namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.SplitDocumentInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SplitDocumentInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SplitDocumentInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.SplitDocumentInfo>
    {
        /// <summary>
        /// Gets or sets the split index.
        /// </summary>
        [DataMember(Name = "SplitIndex", Order = 1, IsRequired = false)]
        public int SplitIndex { get; set; }

        /// <summary>
        /// Gets or sets the document type identity.
        /// </summary>
        [DataMember(Name = "DocumentTypeIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the classification confident.
        /// </summary>
        [DataMember(Name = "ClassificationConfident", Order = 3, IsRequired = false)]
        public bool? ClassificationConfident { get; set; }

        /// <summary>
        /// Gets or sets the confidence level.
        /// </summary>
        [DataMember(Name = "ConfidenceLevel", Order = 4, IsRequired = false)]
        public double? ConfidenceLevel { get; set; }

        /// <summary>
        /// Gets or sets the review valid.
        /// </summary>
        [DataMember(Name = "ReviewValid", Order = 5, IsRequired = false)]
        public bool? ReviewValid { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.SplitDocumentInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.SplitDocumentInfo();
            coreModelObject.SplitIndex = this.SplitIndex;
            if (this.DocumentTypeIdentity != null)
            {
                coreModelObject.DocumentTypeIdentity = this.DocumentTypeIdentity.ConvertToCoreModel();
            }
            coreModelObject.ClassificationConfident = this.ClassificationConfident;
            coreModelObject.ConfidenceLevel = this.ConfidenceLevel;
            coreModelObject.ReviewValid = this.ReviewValid;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.SplitDocumentInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SplitIndex = coreModelObject.SplitIndex;
            if (coreModelObject.DocumentTypeIdentity != null)
            {
                this.DocumentTypeIdentity = new Agility.Sdk.Model.Capture.DocumentTypeIdentity();
                this.DocumentTypeIdentity.ConvertFromCoreModel(coreModelObject.DocumentTypeIdentity);
            }
            this.ClassificationConfident = coreModelObject.ClassificationConfident;
            this.ConfidenceLevel = coreModelObject.ConfidenceLevel;
            this.ReviewValid = coreModelObject.ReviewValid;
        }
    }
}
