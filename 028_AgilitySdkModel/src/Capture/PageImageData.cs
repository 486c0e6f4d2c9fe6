namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PageImageData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PageImageData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageImageData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageImageData>
    {
        /// <summary>
        /// Gets or sets the image id.
        /// </summary>
        [DataMember(Name = "ImageId", Order = 1, IsRequired = false)]
        public string ImageId { get; set; }

        /// <summary>
        /// Gets or sets the batch id.
        /// </summary>
        [DataMember(Name = "BatchId", Order = 2, IsRequired = false)]
        public string BatchId { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 3, IsRequired = false)]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 4, IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the horizontal resolution.
        /// </summary>
        [DataMember(Name = "HorizontalResolution", Order = 5, IsRequired = false)]
        public float HorizontalResolution { get; set; }

        /// <summary>
        /// Gets or sets the vertical resolution.
        /// </summary>
        [DataMember(Name = "VerticalResolution", Order = 6, IsRequired = false)]
        public float VerticalResolution { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.PageImageData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.PageImageData();
            coreModelObject.ImageId = this.ImageId;
            coreModelObject.BatchId = this.BatchId;
            coreModelObject.Height = this.Height;
            coreModelObject.Width = this.Width;
            coreModelObject.HorizontalResolution = this.HorizontalResolution;
            coreModelObject.VerticalResolution = this.VerticalResolution;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageImageData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ImageId = coreModelObject.ImageId;
            this.BatchId = coreModelObject.BatchId;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            this.HorizontalResolution = coreModelObject.HorizontalResolution;
            this.VerticalResolution = coreModelObject.VerticalResolution;
        }
    }
}
