namespace Agility.Sdk.Model.Integration.CCM
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDocumentTemplateIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CCMDocumentTemplateIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentTemplateIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMDocumentTemplateIdentity>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the document template status.
        /// </summary>
        [DataMember(Name = "DocumentTemplateStatus", Order = 2, IsRequired = false)]
        public Int16 DocumentTemplateStatus { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMDocumentTemplateIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentTemplateIdentity();
            coreModelObject.Name = this.Name;
            coreModelObject.DocumentTemplateStatus = (DalsaTix.Core.Model.Enumerations.CCMDocumentTemplateStatus)this.DocumentTemplateStatus;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMDocumentTemplateIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.DocumentTemplateStatus = (Int16)coreModelObject.DocumentTemplateStatus;
        }
    }
}
