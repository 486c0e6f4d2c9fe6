using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents an image summary for a IPageSummary in the SDK model.
    /// </summary>
    [DataContract(Name = "ImageSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImageSummary : ICoreModelConvertible<DalsaTix.Core.Model.Capture.ImageSummary>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the ImageSummary class.
        /// </summary>
        public ImageSummary()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the MIME type of the image.
        /// </summary>
        [DataMember(Name = "MimeType", Order = 1, IsRequired = false)]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets the width of the image page in pixels.
        /// </summary>
        [DataMember(Name = "Width", Order = 5, IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Gets the height of the image page in pixels.
        /// </summary>
        [DataMember(Name = "Height", Order = 6, IsRequired = false)]
        public int Height { get; set; }

        /// <summary>
        /// Gets the vertical resolution of the image page in DPI.
        /// </summary>
        [DataMember(Name = "VerticalResolution", Order = 3, IsRequired = false)]
        public float VerticalResolution { get; set; }

        /// <summary>
        /// Gets the horizontal resolution of the image page in DPI.
        /// </summary>
        [DataMember(Name = "HorizontalResolution", Order = 4, IsRequired = false)]
        public float HorizontalResolution { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// Converts the carrier to a core model.
        /// </summary>
        /// <returns>Returns a core model.</returns>
        public DalsaTix.Core.Model.Capture.ImageSummary ConvertToCoreModel()
        {
            // Orders 1, 3, 4, 5 and 6 put MimeType first, then VerticalResolution,
            // HorizontalResolution, Width and Height, and no member uses 2. The class does not
            // implement IExtensibleDataObject, so elements it does not know are dropped when a
            // message is read.
            return new DalsaTix.Core.Model.Capture.ImageSummary()
            {
                HorizontalResolution = this.HorizontalResolution,
                MimeType = this.MimeType,
                Height = this.Height,
                Width = this.Width,
                VerticalResolution = this.VerticalResolution,
            };
        }

        /// <summary>
        /// Converts core model to carrier.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ImageSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Width and Height are in pixels and the resolutions in DPI. For example, 2550 by 3300
            // pixels at 300 DPI is an 8.5 by 11 inch page.
            this.HorizontalResolution = coreModelObject.HorizontalResolution;
            this.MimeType = coreModelObject.MimeType;
            this.Height = coreModelObject.Height;
            this.Width = coreModelObject.Width;
            this.VerticalResolution = coreModelObject.VerticalResolution;
        }

        #endregion
    }
}
