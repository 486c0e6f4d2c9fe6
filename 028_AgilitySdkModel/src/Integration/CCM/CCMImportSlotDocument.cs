namespace Agility.Sdk.Model.Integration.CCM
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMImportSlotDocument"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CCMImportSlotDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMImportSlotDocument : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMImportSlotDocument>
    {
        /// <summary>
        /// Gets or sets the slot name.
        /// </summary>
        [DataMember(Name = "SlotName", Order = 1, IsRequired = false)]
        public string SlotName { get; set; }

        /// <summary>
        /// Gets or sets the is required.
        /// </summary>
        [DataMember(Name = "IsRequired", Order = 2, IsRequired = false)]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets the mapped document.
        /// </summary>
        [DataMember(Name = "MappedDocument", Order = 3, IsRequired = false)]
        public string MappedDocument { get; set; }

        /// <summary>
        /// Gets or sets the file type.
        /// </summary>
        [DataMember(Name = "FileType", Order = 4, IsRequired = false)]
        public string FileType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMImportSlotDocument ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CCM.CCMImportSlotDocument();
            coreModelObject.SlotName = this.SlotName;
            coreModelObject.IsRequired = this.IsRequired;
            coreModelObject.MappedDocument = this.MappedDocument;
            coreModelObject.FileType = this.FileType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMImportSlotDocument coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SlotName = coreModelObject.SlotName;
            this.IsRequired = coreModelObject.IsRequired;
            this.MappedDocument = coreModelObject.MappedDocument;
            this.FileType = coreModelObject.FileType;
        }
    }
}
