namespace Agility.Sdk.Model.Capture.PdfGeneration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PdfGenerationProfileSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PdfGenerationProfileSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileSummary>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the permission type.
        /// </summary>
        [DataMember(Name = "PermissionType", Order = 3, IsRequired = false)]
        public Int16 PermissionType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileSummary();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            coreModelObject.PermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.PermissionType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PdfGeneration.PdfGenerationProfileSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.PdfGeneration.PdfGenerationProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
            this.PermissionType = (Int16)coreModelObject.PermissionType;
        }
    }
}
