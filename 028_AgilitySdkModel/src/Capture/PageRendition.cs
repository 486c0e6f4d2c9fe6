namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PageRendition"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PageRendition", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageRendition : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageRendition>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public short Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the is default.
        /// </summary>
        [DataMember(Name = "IsDefault", Order = 3, IsRequired = false)]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets the id as text.
        /// </summary>
        [DataMember(Name = "IdAsText", Order = 4, IsRequired = false)]
        public string IdAsText { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.PageRendition ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.PageRendition();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.IsDefault = this.IsDefault;
            coreModelObject.IdAsText = this.IdAsText;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageRendition coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.IsDefault = coreModelObject.IsDefault;
            this.IdAsText = coreModelObject.IdAsText;
        }
    }
}
