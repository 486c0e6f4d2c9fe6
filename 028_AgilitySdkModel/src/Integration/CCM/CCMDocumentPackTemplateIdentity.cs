namespace Agility.Sdk.Model.Integration.CCM
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackTemplateIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CCMDocumentPackTemplateIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentPackTemplateIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackTemplateIdentity>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackTemplateIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackTemplateIdentity();
            coreModelObject.Name = this.Name;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackTemplateIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
        }
    }
}
