using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using KCoreModel = DalsaTix.Core.Model.Forms.Controls;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Defines the Job Action Button
    /// </summary>
    [DataContract(Name = "JobActionButtonControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActionButtonControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<KCoreModel.FormControl>
    {
        private String text;
        private Boolean resizeToFit;
        private Int16 textAlignment;
        private FontInfo font;
        private String imagePath;
        private Boolean loadFromStore;
        private JobActionButtonOptions jobActionButtonOptions;
        private MappedItem sessionId;
        private MappedItem jobId;
        private bool isPrimaryButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobActionButtonControl"/> class.
        /// </summary>
        public JobActionButtonControl():base()
        {
            // Font and the options must be non-null for both conversion methods. A deserialized
            // instance missing these members has them null, because the constructor does not run.
            this.Font = new FontInfo();
            this.JobActionButtonOptions = new JobActionButtonOptions();
            // Only this constructor sets ControlType. The FormIdentity constructor passes it to
            // the base instead.
            this.ControlType = (Int16)DalsaTix.Core.Model.Enumerations.FormControlType.JobActionButton;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobActionButtonControl"/> class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public JobActionButtonControl(FormIdentity formIdentity)
            : base(
            formIdentity, 
            (Int16)DalsaTix.Core.Model.Enumerations.FormControlType.JobActionButton)
        {
            this.Font = new FontInfo();
            this.JobActionButtonOptions = new JobActionButtonOptions();
        }

        /// <summary>
        /// The Text that will be displayed on the button.
        /// </summary>
        [DataMember(Name = "Text", Order = 0, IsRequired = false)]
        public String Text
        {
            get
            {
                return text;
            }
            set
            {
                // Raises PropertyChanged only when the new value differs from the stored one.
                if (this.text != value)
                {
                    this.text = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Gets or sets if the button should resize to fit the text/image it contains.
        /// </summary>
        [DataMember(Name = "ResizeToFit", Order = 3, IsRequired = false)]
        public Boolean ResizeToFit
        {
            get
            {
                return this.resizeToFit;
            }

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
        /// Gets or sets an Int16 value of the match value of DalsaTix.Core.Model.Enumerations.TextAlignment
        /// Represents the alignment of the text relative to the button Image and other contents.
        /// </summary>
        [DataMember(Name = "TextAlignment", Order = 6, IsRequired = false)]
        public Int16 TextAlignment
        {
            get
            {
                return this.textAlignment;
            }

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
        /// Represents the font for the text in the button.
        /// </summary>
        [DataMember(Name = "Font", Order = 7, IsRequired = false)]
        public FontInfo Font
        {
            get
            {
                return this.font;
            }

            set
            {
                // Compared with !=, so assigning an equal FontInfo raises no event.
                if (this.font != value)
                {
                    this.font = value;
                    this.OnPropertyChanged("Font");
                }
            }
        }

        /// <summary>
        /// A path to the image/icon of the button.
        /// </summary>
        [DataMember(Name = "ImagePath", Order = 8, IsRequired = false)]
        public String ImagePath
        {
            get
            {
                return this.imagePath;
            }

            set
            {
                if (this.imagePath != value)
                {
                    this.imagePath = value;
                    this.OnPropertyChanged("ImagePath");
                }
            }
        }

        /// <summary>
        /// Gets or sets if the button should load the image from store.
        /// </summary>
        [DataMember(Name = "LoadImageFromStore", Order = 9, IsRequired = false)]
        public Boolean LoadImageFromStore
        {
            get
            {
                return this.loadFromStore;
            }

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
        /// Gets or sets an object that defines the actions available in the panel ifthe
        /// user clicks the Action Button control.
        /// </summary>
        [DataMember(Name = "JobActionButtonOptions", Order = 10, IsRequired = false)]
        public JobActionButtonOptions JobActionButtonOptions
        {
            get
            {
                return this.jobActionButtonOptions;
            }

            set
            {
                if (this.jobActionButtonOptions != value)
                {
                    this.jobActionButtonOptions = value;
                    this.OnPropertyChanged("JobActionButtonOptions");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Session Guid.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 11, IsRequired = false)]
        public MappedItem SessionId
        {
            get { return this.sessionId; }
            set
            {
                // The id and IsPrimaryButton setters raise PropertyChanged even when the value is
                // unchanged.
                sessionId = value;
                OnPropertyChanged("SessionId");
            }
        }
        /// <summary>
        /// Gets or sets the Job Guid
        /// </summary>
        [DataMember(Name = "JobId", Order = 12, IsRequired = false)]
        public MappedItem JobId
        {
            get { return this.jobId; }
            set
            {
                jobId = value;
                OnPropertyChanged("JobId");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the button is a primary button.
        /// </summary>
        [DataMember(Name = "IsPrimaryButton", Order = 13, IsRequired = false)]
        public bool IsPrimaryButton {
            get { return isPrimaryButton; }
            set { isPrimaryButton = value;
            OnPropertyChanged("IsPrimaryButton");
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public override KCoreModel.FormControl ConvertToCoreModel()
        {
            // Built on the converted form identity, then the base helper copies the shared fields.
            // The cast throws if it returns another type.
            var coreJobActionButton = new KCoreModel.JobActionButtonControl(base.FormIdentity.ConvertToCoreModel());
            coreJobActionButton = (KCoreModel.JobActionButtonControl)this.ConvertToCoreModel(coreJobActionButton);

            coreJobActionButton.Text = this.Text;
            coreJobActionButton.ResizeToFit = this.ResizeToFit;
            coreJobActionButton.ImagePath = this.ImagePath;
            coreJobActionButton.LoadFromStore = this.loadFromStore;
            // An Int16 outside the enum's defined values is carried over unchecked.
            coreJobActionButton.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)(Int16)this.TextAlignment;
            coreJobActionButton.Font = this.Font.ConvertToCoreModel();
            coreJobActionButton.JobActionButtonOptions = this.JobActionButtonOptions.ConvertToCoreModel();
            // Null ids are skipped, leaving the core object's defaults in place.
            if (this.JobId != null)
                coreJobActionButton.JobId = this.JobId.ConvertToCoreModel();
            if (this.SessionId != null)
                coreJobActionButton.SessionId = this.SessionId.ConvertToCoreModel();
            coreJobActionButton.IsPrimaryButton = this.IsPrimaryButton;

            return coreJobActionButton;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="System.ArgumentNullException">When <paramref name="coreModelObject" /> is null.</exception>
        public override void ConvertFromCoreModel(KCoreModel.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The argument must be a core JobActionButtonControl. A different subtype yields null
            // here, and the reads below then throw after the base fields have been copied.
            var coreJobActionButton = coreModelObject as KCoreModel.JobActionButtonControl;
            base.ConvertFromCoreModel(coreModelObject);

            this.Text = coreJobActionButton.Text;
            this.ResizeToFit = coreJobActionButton.ResizeToFit;
            this.TextAlignment = (Int16)coreJobActionButton.TextAlignment;
            // Updated in place, so no Font or JobActionButtonOptions event fires, and existing
            // references keep working.
            this.Font.ConvertFromCoreModel(coreJobActionButton.Font);
            this.ImagePath = coreJobActionButton.ImagePath;
            // Assigned through the property, so a LoadImageFromStore event is raised on change.
            this.LoadImageFromStore = coreJobActionButton.LoadFromStore;
            this.JobActionButtonOptions.ConvertFromCoreModel(coreJobActionButton.JobActionButtonOptions);
            // Ids absent from the core model are not cleared here. A previously set JobId or
            // SessionId survives.
            if (coreJobActionButton.JobId != null)
            {
                // The new item is assigned before conversion, so listeners see the JobId event
                // while it is still empty.
                this.JobId = new MappedItem();
                this.JobId.ConvertFromCoreModel(coreJobActionButton.JobId);
            }
            if (coreJobActionButton.SessionId != null)
            {
                this.SessionId = new MappedItem();
                this.SessionId.ConvertFromCoreModel(coreJobActionButton.SessionId);
            }
            this.IsPrimaryButton = coreJobActionButton.IsPrimaryButton;
        }

        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            // Adds nothing beyond the base events.
            base.CreateEvents();
        }
    }
}
