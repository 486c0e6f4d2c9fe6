using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Class that represents a collection of image settings
    /// </summary>
    [CollectionDataContract(Namespace = ServerConstants.TemplateNamespace)]
    public class ImageSettingsCollection : BaseCollection<ImageSettings>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ImageSettingsCollection() { }

        /// <summary>
        /// Constructor with the image settings
        /// </summary>
        /// <param name="imageSettings">Image settings to add to the collection</param>
        public ImageSettingsCollection(IEnumerable<ImageSettings> imageSettings) : base(imageSettings) { }
    }
}
