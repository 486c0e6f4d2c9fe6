namespace Agility.Sdk.Model.Document
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Document.DocumentTemplateInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentTemplateInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTemplateInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Document.DocumentTemplateInfo>
    {
        /// <summary>
        /// Gets or sets the template path.
        /// </summary>
        [DataMember(Name = "TemplatePath", Order = 1, IsRequired = false)]
        public string TemplatePath { get; set; }

        /// <summary>
        /// Gets or sets the template data.
        /// </summary>
        [DataMember(Name = "TemplateData", Order = 2, IsRequired = false)]
        public byte[] TemplateData { get; set; }

        /// <summary>
        /// Gets or sets the load from store.
        /// </summary>
        [DataMember(Name = "LoadFromStore", Order = 3, IsRequired = false)]
        public bool LoadFromStore { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Document.DocumentTemplateInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Document.DocumentTemplateInfo();
            coreModelObject.TemplatePath = this.TemplatePath;
            coreModelObject.TemplateData = this.TemplateData;
            coreModelObject.LoadFromStore = this.LoadFromStore;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Document.DocumentTemplateInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.TemplatePath = coreModelObject.TemplatePath;
            this.TemplateData = coreModelObject.TemplateData;
            this.LoadFromStore = coreModelObject.LoadFromStore;
        }
    }
}
