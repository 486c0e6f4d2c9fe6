namespace Agility.Sdk.Model.Integration.CCM
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfiguration"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CCMDocumentFormConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentFormConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfiguration>
    {
        /// <summary>
        /// Gets or sets the document template identity.
        /// </summary>
        [DataMember(Name = "DocumentTemplateIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Integration.CCM.CCMDocumentTemplateIdentity DocumentTemplateIdentity { get; set; }

        /// <summary>
        /// Gets or sets the document output type.
        /// </summary>
        [DataMember(Name = "DocumentOutputType", Order = 2, IsRequired = false)]
        public Int16 DocumentOutputType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfiguration ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfiguration();
            if (this.DocumentTemplateIdentity != null)
            {
                coreModelObject.DocumentTemplateIdentity = this.DocumentTemplateIdentity.ConvertToCoreModel();
            }
            coreModelObject.DocumentOutputType = (DalsaTix.Core.Model.Enumerations.CCMDocumentOutputType)this.DocumentOutputType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfiguration coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.DocumentTemplateIdentity != null)
            {
                this.DocumentTemplateIdentity = new Agility.Sdk.Model.Integration.CCM.CCMDocumentTemplateIdentity();
                this.DocumentTemplateIdentity.ConvertFromCoreModel(coreModelObject.DocumentTemplateIdentity);
            }
            this.DocumentOutputType = (Int16)coreModelObject.DocumentOutputType;
        }
    }
}
