/*
 * Holds the settings of an image form control, including a collection of per-image settings, and
 * converts them to and from the core model's ImageControl. Both constructors start with an empty
 * ImageSettingsCollection, and each setter raises PropertyChanged only when the value actually
 * changes. The KnownType and XmlInclude attributes let the data contract and XML serializers
 * accept a TouchImageControl wherever an ImageControl is declared. The conversions copy
 * ImageSource, AlternateText, ResizeToFit, LoadImageFromStore and MultipleImages directly, cast
 * TextAlignment between short and the core enum, and move ImageSettings through its own
 * conversion.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Represents an image.
    /// </summary>
    [DataContract(Name="ImageControl",  Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [System.Xml.Serialization.XmlInclude(typeof(Agility.Sdk.Model.Forms.Controls.MobileControls.TouchImageControl))]
    [KnownType(typeof(Agility.Sdk.Model.Forms.Controls.MobileControls.TouchImageControl))]
    public class ImageControl: FormControl, IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        private string imageSource;
        private string alternateText;
        private bool resizeToFit;
        private short textAlignment;
        /// <summary>
        /// Backs LoadImageFromStore, which is also its data contract name; the core model calls the
        /// same value LoadFromStore.
        /// </summary>
        private bool loadFromStore;
        private bool multipleImages;
        private ImageSettingsCollection imageSettings;

        /// <summary>
        /// Initializes a new instance of the ImageControl class.
        /// </summary>
        public ImageControl()
        {
            // The collection is created here so that a new control has a non-null ImageSettings.
            // The conversions still check for null, because the setter accepts null.
            this.ImageSettings = new ImageSettingsCollection();
        }
        /// <summary>
        /// Initializes a new instance of the ImageControl class.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        public ImageControl(FormIdentity formIdentity)
            : base(formIdentity, 3)
        {
            this.ImageSettings = new ImageSettingsCollection();
        }

        /// <summary>
        /// Gets or sets the image source.
        /// </summary>
        [DataMember(Name = "ImageSource", IsRequired = false, Order=1)]
        public string ImageSource
        {
            [DebuggerStepThrough]
            get { return this.imageSource; }
            [DebuggerStepThrough]
            set
            {
                if (this.imageSource != value)
                {
                    this.imageSource = value;
                    this.OnPropertyChanged("ImageSource");
                }
            }
        }
        /// <summary>
        /// Gets or sets the alternate text.
        /// </summary>
        [DataMember(Name = "AlternateText", IsRequired = false, Order = 2)]
        public string AlternateText
        {
            [DebuggerStepThrough]
            get { return this.alternateText; }
            [DebuggerStepThrough]
            set
            {
                if (this.alternateText != value)
                {
                    this.alternateText = value;
                    this.OnPropertyChanged("AlternateText");
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to resize to fit.
        /// </summary>
        [DataMember(Name = "ResizeToFit", IsRequired = false, Order = 3)]
        public bool ResizeToFit
        {
            [DebuggerStepThrough]
            get { return this.resizeToFit; }
            [DebuggerStepThrough]
            set
            {
                if (this.resizeToFit != value)
                {
                    this.resizeToFit = value;
                    this.OnPropertyChanged("ResizeToFit");
                }
            }
        }
        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        [DataMember(Name = "TextAlignment", IsRequired = false, Order = 4)]
        public short TextAlignment
        {
            [DebuggerStepThrough]
            get { return this.textAlignment; }
            [DebuggerStepThrough]
            set
            {
                if (this.textAlignment != value)
                {
                    this.textAlignment = value;
                    this.OnPropertyChanged("TextAlignment");
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to load from the store
        /// </summary>
        [DataMember(Name = "LoadImageFromStore", IsRequired = false, Order = 5)]
        public bool LoadImageFromStore
        {
            get { return this.loadFromStore; }
            set
            {
                if (this.loadFromStore != value)
                {
                    this.loadFromStore = value;
                    this.OnPropertyChanged("LoadImageFromStore");
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to load multiple images
        /// </summary>
        [DataMember(Name = "MultipleImages", IsRequired = false, Order = 6)]
        public bool MultipleImages
        {
            get { return this.multipleImages; }
            set
            {
                if (this.multipleImages != value)
                {
                    this.multipleImages = value;
                    this.OnPropertyChanged("MultipleImages");
                }
            }
        }
        /// <summary>
        /// Gets or sets the image settings.
        /// </summary>
        [DataMember(Name = "ImageSettings", IsRequired = false, Order = 7)]
        public ImageSettingsCollection ImageSettings
        {
            [DebuggerStepThrough]
            get { return imageSettings; }
            [DebuggerStepThrough]
            set
            {
                // Compared by reference: assigning a different collection with the same items
                // still raises PropertyChanged, while items added to the current collection raise
                // nothing here.
                if (this.imageSettings != value)
                {
                    this.imageSettings = value;
                    this.OnPropertyChanged("ImageSettings");
                }
            }
        }
        /// <summary>
        /// Converts this instance to core model.
        /// </summary>
        /// <returns>An instance of type Server.Core</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.ImageControl control = new DalsaTix.Core.Model.Forms.Controls.ImageControl(this.FormIdentity.ConvertToCoreModel());
            control = (DalsaTix.Core.Model.Forms.Controls.ImageControl)this.ConvertToCoreModel(control);
            control.ImageSource = this.ImageSource;
            // This line and MultipleImages below read the backing fields rather than the
            // properties. The result is the same, because those getters return the fields
            // unchanged.
            control.LoadFromStore = this.loadFromStore;
            control.AlternateText = this.AlternateText;
            control.ResizeToFit = this.ResizeToFit;
            // The short is cast straight to the core TextAlignment enum. C# does not check the
            // value, so a number with no matching enum member passes through unchanged.
            control.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)this.TextAlignment;
            control.MultipleImages = this.multipleImages;
            // The core collection is created only when the first converted item arrives, so an
            // empty or null SDK collection leaves control.ImageSettings as the core constructor
            // left it. ImageSettings.ConvertToCoreModel must return a List of core ImageSettings
            // at run time, or the cast throws InvalidCastException.
            if (this.ImageSettings != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Controls.ImageSettings settings in (System.Collections.Generic.List<DalsaTix.Core.Model.Forms.Controls.ImageSettings>)this.ImageSettings.ConvertToCoreModel())
                {
                    if (control.ImageSettings == null)
                    {
                        control.ImageSettings = new DalsaTix.Core.Model.Forms.Controls.ImageSettingsCollection();
                    }
                    control.ImageSettings.Add(settings);
                }
            }
            return control;

        }
        /// <summary>
        /// Converts the core model to sdk model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The as-cast gives null for a core control of any other type. So coreModelObject must
            // be a core ImageControl, or the reads below throw NullReferenceException.
            DalsaTix.Core.Model.Forms.Controls.ImageControl control = coreModelObject as DalsaTix.Core.Model.Forms.Controls.ImageControl;

            base.ConvertFromCoreModel(coreModelObject);

            this.ImageSource = control.ImageSource;
            this.LoadImageFromStore = control.LoadFromStore;
            this.AlternateText = control.AlternateText;
            this.ResizeToFit = control.ResizeToFit;
            // Casting the core enum back to short keeps its number, so a value of 2 sent to the
            // core model comes back as 2.
            this.TextAlignment = (short)control.TextAlignment;
            this.MultipleImages = control.MultipleImages;
            // When the core control has no settings, the current SDK collection is left untouched.
            // Otherwise a missing collection is created first so that ConvertFromCoreModel has an
            // object to fill.
            if (control.ImageSettings != null)
            {
                if (this.ImageSettings == null)
                {
                    this.ImageSettings = new ImageSettingsCollection();
                }
                this.ImageSettings.ConvertFromCoreModel(control.ImageSettings);
            }
        }
    }
}
