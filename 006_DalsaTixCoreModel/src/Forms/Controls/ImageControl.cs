using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Represents a Image control.
    /// </summary>
    [DataContract]
    [XmlInclude(typeof(MobileControls.TouchImageControl))]
    [KnownType(typeof(MobileControls.TouchImageControl))]
    public class ImageControl : FormControl
    {
        /// <summary>
        /// The default path runs Initialize, so ImageSettings is non-null here but stays null when
        /// the FormIdentity constructor is used.
        /// </summary>
        public ImageControl() : base()
        {
            this.Initialize();
        }

        /// <summary>
        /// Leaves ImageSettings null; callers using this path must create it before adding
        /// settings.
        /// </summary>
        public ImageControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Image)
        {

        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the Image source.
        /// </summary>
        [DataMember]
        public string ImageSource { get; set; }
        /// <summary>
        /// Gets or sets the AlternateText.
        /// </summary>
        [DataMember]
        public string AlternateText { get; set; }
        /// <summary>
        /// Gets or sets AutoSize HTML tag.
        /// </summary>
        [DataMember]
        public bool ResizeToFit { get; set; }
        /// <summary>
        /// Gets or sets Text Alignment.
        /// </summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }
        /// <summary>
        /// Gets or sets LoadFromStore.
        /// </summary>
        [DataMember]
        public bool LoadFromStore { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether image is multiple images which resize/download with multiple resolution based on screen size.
        /// </summary>
        [DataMember]
        public bool MultipleImages { get; set; }

        /// <summary>
        /// Gets or sets Width/Height of default, tablet and desktop for multiple images.
        /// </summary>
        [DataMember]
        public ImageSettingsCollection ImageSettings { get; set; }

        #endregion
        /// <summary>
        /// Resets MultipleImages to false and gives an empty settings collection, which
        /// deserialization then overwrites with any values present.
        /// </summary>
        private void Initialize()
        {
            //Resolution based images.
            this.MultipleImages = false;
            // An empty collection rather than null keeps enumeration safe when the payload has no
            // image settings.
            this.ImageSettings = new ImageSettingsCollection();
          
        }

        /// <summary>
        /// Needed because DataContractSerializer skips constructors; without it ImageSettings would
        /// be null when the member is absent.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
