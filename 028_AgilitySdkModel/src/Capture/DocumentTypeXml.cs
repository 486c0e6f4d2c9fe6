namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentTypeXml"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentTypeXml", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeXml : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentTypeXml>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the type xml.
        /// </summary>
        [DataMember(Name = "TypeXml", Order = 2, IsRequired = false)]
        public string TypeXml { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentTypeXml ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentTypeXml();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.TypeXml = this.TypeXml;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentTypeXml coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.DocumentTypeIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.TypeXml = coreModelObject.TypeXml;
        }
    }
}
