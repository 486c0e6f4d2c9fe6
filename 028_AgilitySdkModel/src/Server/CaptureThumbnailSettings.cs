namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.CaptureThumbnailSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureThumbnailSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureThumbnailSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.CaptureThumbnailSettings>
    {
        /// <summary>
        /// Gets or sets the thumbnail max height.
        /// </summary>
        [DataMember(Name = "ThumbnailMaxHeight", Order = 1, IsRequired = false)]
        public short ThumbnailMaxHeight { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail max width.
        /// </summary>
        [DataMember(Name = "ThumbnailMaxWidth", Order = 2, IsRequired = false)]
        public short ThumbnailMaxWidth { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.CaptureThumbnailSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.CaptureThumbnailSettings();
            coreModelObject.ThumbnailMaxHeight = this.ThumbnailMaxHeight;
            coreModelObject.ThumbnailMaxWidth = this.ThumbnailMaxWidth;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.CaptureThumbnailSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ThumbnailMaxHeight = coreModelObject.ThumbnailMaxHeight;
            this.ThumbnailMaxWidth = coreModelObject.ThumbnailMaxWidth;
        }
    }
}
