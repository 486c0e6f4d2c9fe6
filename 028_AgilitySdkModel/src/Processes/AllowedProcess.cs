namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.AllowedProcess"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AllowedProcess", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AllowedProcess : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.AllowedProcess>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the process type.
        /// </summary>
        [DataMember(Name = "ProcessType", Order = 3, IsRequired = false)]
        public short ProcessType { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the image base64.
        /// </summary>
        [DataMember(Name = "ImageBase64", Order = 5, IsRequired = false)]
        public string ImageBase64 { get; set; }

        /// <summary>
        /// Gets or sets the image file name.
        /// </summary>
        [DataMember(Name = "ImageFileName", Order = 6, IsRequired = false)]
        public string ImageFileName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.AllowedProcess ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.AllowedProcess();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.ProcessType = this.ProcessType;
            coreModelObject.Description = this.Description;
            coreModelObject.ImageBase64 = this.ImageBase64;
            coreModelObject.ImageFileName = this.ImageFileName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.AllowedProcess coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.ProcessType = coreModelObject.ProcessType;
            this.Description = coreModelObject.Description;
            this.ImageBase64 = coreModelObject.ImageBase64;
            this.ImageFileName = coreModelObject.ImageFileName;
        }
    }
}
