namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.PageMask"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PageMask", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageMask : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.PageMask>
    {
        /// <summary>
        /// Gets or sets the mask id.
        /// </summary>
        [DataMember(Name = "MaskId", Order = 1, IsRequired = false)]
        public string MaskId { get; set; }

        /// <summary>
        /// Gets or sets the page id.
        /// </summary>
        [DataMember(Name = "PageId", Order = 2, IsRequired = false)]
        public string PageId { get; set; }

        /// <summary>
        /// Gets or sets the image id.
        /// </summary>
        [DataMember(Name = "ImageId", Order = 3, IsRequired = false)]
        public string ImageId { get; set; }

        /// <summary>
        /// Gets or sets the doc id.
        /// </summary>
        [DataMember(Name = "DocId", Order = 4, IsRequired = false)]
        public string DocId { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        [DataMember(Name = "Top", Order = 5, IsRequired = false)]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        [DataMember(Name = "Left", Order = 6, IsRequired = false)]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 7, IsRequired = false)]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 8, IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        [DataMember(Name = "Color", Order = 9, IsRequired = false)]
        public int Color { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.PageMask ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.PageMask();
            coreModelObject.MaskId = this.MaskId;
            coreModelObject.PageId = this.PageId;
            coreModelObject.ImageId = this.ImageId;
            coreModelObject.DocId = this.DocId;
            coreModelObject.Top = this.Top;
            coreModelObject.Left = this.Left;
            coreModelObject.Height = this.Height;
            coreModelObject.Width = this.Width;
            coreModelObject.Color = this.Color;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.PageMask coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MaskId = coreModelObject.MaskId;
            this.PageId = coreModelObject.PageId;
            this.ImageId = coreModelObject.ImageId;
            this.DocId = coreModelObject.DocId;
            this.Top = coreModelObject.Top;
            this.Left = coreModelObject.Left;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            this.Color = coreModelObject.Color;
        }
    }
}
