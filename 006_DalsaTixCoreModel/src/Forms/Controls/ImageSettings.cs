using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Represents an entity to hold image specific information for Capture button.
    /// </summary>
    [DataContract]
    public class ImageSettings
    {
        /// <summary>
        /// Initialize ImageSettings class.
        /// </summary>
        public ImageSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize ImageSettings class with given parameters.
        /// </summary>
        /// <param name="loadFromStore">Indicates whether image loads from Server Side Store.</param>
        /// <param name="imageSource">Gets or sets button image.</param>
        /// <param name="alternateText">Gets or sets button image alternate text.</param>
        public ImageSettings(bool loadFromStore, string imageSource, string alternateText)
        {
            // Initialize is not called here, so WebCaptureButtonTheme keeps the enum's zero value
            // rather than Custom.
            LoadFromStore = loadFromStore;
            ImageSource = imageSource;
            AlternateText = alternateText;
        }

        /// <summary>
        /// Indicates whether image loads from Server Side Store.
        /// </summary>
        [DataMember]
        public bool LoadFromStore { get; set; }

        /// <summary>
        /// Gets or sets button image.
        /// </summary>
        [DataMember]
        public string ImageSource { get; set; }

        /// <summary>
        /// Gets or sets button image alternate text.
        /// </summary>
        [DataMember]
        public string AlternateText { get; set; }

        /// <summary>
        /// Gets or sets Theme of the Button
        /// </summary>
        [DataMember]
        public WebCaptureButtonTheme WebCaptureButtonTheme { get; set; }


        /// <summary>
        /// Initialize ImageSettings with default values.
        /// </summary>
        private void Initialize()
        {
            WebCaptureButtonTheme = WebCaptureButtonTheme.Custom;
            // AlternateText gets no default and stays null until set.
            ImageSource = String.Empty;
        }

        /// <summary>
        /// Method triggers when the ImageSettings entity is deserialized.
        /// </summary>
        /// <param name="context">Deserialized context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this is what sets the defaults
            // on deserialization. It runs before members are read, so any value in the data
            // overrides them, and members missing from the data keep these defaults.
            Initialize();
        }
    }
}
