using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Configuration for a thumbnail viewer whose only setting is its layout.
    /// </summary>
    [DataContract]
    public class ThumbnailViewerControl : FormControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbnailViewerControl"/> class. Used for xml seralization.
        /// </summary>
        public ThumbnailViewerControl()
        {
            // Only the parameterless constructor calls Initialize; the identity constructor leaves
            // Layout at the enum's zero value.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbnailViewerControl"/> class with a specified form identity.
        /// </summary>
        /// <param name="formIdentity">The form identity that identifies the form for this form object.</param>
        public ThumbnailViewerControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.ThumbnailViewerControl)
        {
            
        }

        #endregion Constructors

        /// <summary>
        /// Gets or sets the Layout for the Thumbnail Viewer Control. This will either be horizontal or vertical.
        /// </summary>
        [DataMember]
        public ThumbnailViewerLayout Layout { get; set; }

        /// <summary>
        /// Sets up a default configuration for a new ThumbnailViewerControl.
        /// </summary>
        private void Initialize()
        {
            // Horizontal is the default layout for new and deserialized viewers.
            Layout = ThumbnailViewerLayout.Horizontal;
        }

        /// <summary>
        /// Runs before stored data is applied, so a payload without Layout comes back horizontal.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
