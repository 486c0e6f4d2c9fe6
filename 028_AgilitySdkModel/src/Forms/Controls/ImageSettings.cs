using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using KCoreModel = DalsaTix.Core.Model.Forms.Controls;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Represent Image Settings on the Form Control.
    /// </summary>
    [DataContract(Name = "ImageSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImageSettings : IExtensibleDataObject, INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<KCoreModel.ImageSettings>
    {
        private Boolean loadFromStore;
        private String imageSource;
        private String alternateText;
        private Int16 webCaptureButtonTheme;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSettings"/> class.
        /// </summary>
        public ImageSettings()
        {
            // Starts as an empty string rather than null. DataContractSerializer does not run
            // constructors, so a deserialized instance that lacks ImageSource keeps null instead.
            this.ImageSource = string.Empty;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a value indicating whether [load image from store].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [load image from store]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "LoadImageFromStore", Order = 1, IsRequired = false)]
        public Boolean LoadImageFromStore
        {
            get
            {
                return this.loadFromStore;
            }

            set
            {
                // These setters raise PropertyChanged on every assignment, even when the value is
                // unchanged.
                this.loadFromStore = value;
                this.OnPropertyChanged("LoadImageFromStore");
            }
        }

        /// <summary>
        /// Gets or sets the image path. This value is used for either the image markup of markup button
        /// as well as the image in theImageControl
        /// </summary>
        /// <value>
        /// The image path.
        /// </value>
        [DataMember(Name = "ImageSource", Order = 2, IsRequired = false)]
        public String ImageSource
        {
            get
            {
                return this.imageSource;
            }

            set
            {
                this.imageSource = value;
                this.OnPropertyChanged("ImageSource");
            }
        }

        /// <summary>
        /// Gets or sets the alternate text to display when the image cannot be displayed
        /// </summary>
        /// <value>
        /// The alternate text.
        /// </value>
        [DataMember(Name = "AlternateText", Order = 3, IsRequired = false)]
        public String AlternateText
        {
            get
            {
                return this.alternateText;
            }

            set
            {
                this.alternateText = value;
                this.OnPropertyChanged("AlternateText");
            }
        }

        /// <summary>
        /// Gets or sets the color theme that the web capture button should be rendered with.
        /// </summary>
        /// <value>
        /// The theme.
        /// </value>
        [DataMember(Name = "WebCaptureButtonTheme", Order = 4, IsRequired = false)]
        public Int16 WebCaptureButtonTheme
        {
            get
            {
                return this.webCaptureButtonTheme;
            }

            set
            {
                this.webCaptureButtonTheme = value;
                this.OnPropertyChanged("WebCaptureButtonTheme");
            }
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public KCoreModel.ImageSettings ConvertToCoreModel()
        {
            return new KCoreModel.ImageSettings
            {
                ImageSource = this.ImageSource,
                LoadFromStore = this.loadFromStore,
                AlternateText = this.AlternateText,
                WebCaptureButtonTheme = (DalsaTix.Core.Model.Enumerations.WebCaptureButtonTheme)this.WebCaptureButtonTheme
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(KCoreModel.ImageSettings coreModelObject)
        {
            // Throws before any property is touched, so a null argument leaves this instance
            // unchanged.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ImageSource = coreModelObject.ImageSource;
            this.LoadImageFromStore = coreModelObject.LoadFromStore;
            this.AlternateText = coreModelObject.AlternateText;
            this.WebCaptureButtonTheme = (Int16)coreModelObject.WebCaptureButtonTheme;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate if a subscriber is removed in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
