using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using KCoreModel = DalsaTix.Core.Model.Forms.Controls;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Defines the Activity Action Button
    /// </summary>
    [DataContract(Name = "ActivityActionButtonControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityActionButtonControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<KCoreModel.FormControl>
    {
        private String text;
        private Boolean resizeToFit;
        private Int16 textAlignment;
        private FontInfo font;
        private String imagePath;
        private Boolean loadFromStore;
        private Boolean visible;
        private ActivityActionButtonOptions activityActionButtonOptions;
        private MappedItem sessionId;
        private MappedItem jobId;
        private MappedItem nodeId;
        private MappedItem epc;
        private bool isPrimaryButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityActionButtonControl"/> class.
        /// </summary>
        public ActivityActionButtonControl()
        {
            // Font and the options must be non-null, because both conversion methods dereference
            // them. Deserialization skips constructors, so a payload without these members leaves
            // them null.
            this.Font = new FontInfo();
            this.ActivityActionButtonOptions = new ActivityActionButtonOptions();
            // Only this constructor sets ControlType itself. The other one passes the type to the
            // base constructor.
            this.ControlType = (Int16)DalsaTix.Core.Model.Enumerations.FormControlType.ActivityActionButton;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityActionButtonControl"/> class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public ActivityActionButtonControl(FormIdentity formIdentity)
            : base(
            formIdentity, 
            (Int16)DalsaTix.Core.Model.Enumerations.FormControlType.ActivityActionButton)
        {
            this.Font = new FontInfo();
            this.ActivityActionButtonOptions = new ActivityActionButtonOptions();
        }

        /// <summary>
        /// The Text that will be displayed on the button.
        /// </summary>
        [DataMember(Name = "Text", Order = 0, IsRequired = false)]
        public String Text
        {
            get
            {
                return this.text;
            }

            set
            {
                // Raises PropertyChanged only when the value actually differs. Strings compare by
                // value here.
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
        [DataMember(Name = "ResizeToFit", Order = 1, IsRequired = false)]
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
        [DataMember(Name = "TextAlignment", Order = 2, IsRequired = false)]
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
        [DataMember(Name = "Font", Order = 3, IsRequired = false)]
        public FontInfo Font
        {
            get
            {
                return this.font;
            }

            set
            {
                // Compared with !=, so a FontInfo that counts as equal raises no event.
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
        [DataMember(Name = "ImagePath", Order = 4, IsRequired = false)]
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
        [DataMember(Name = "LoadImageFromStore", Order = 5, IsRequired = false)]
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
        /// <value>The activity action button options.</value>
        [DataMember(Name = "ActivityActionButtonOptions", Order = 6, IsRequired = false)]
        public ActivityActionButtonOptions ActivityActionButtonOptions
        {
            get
            {
                return this.activityActionButtonOptions;
            }

            set
            {
                if (this.activityActionButtonOptions != value)
                {
                    this.activityActionButtonOptions = value;
                    this.OnPropertyChanged("ActivityActionButtonOptions");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Session Guid.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 7, IsRequired = false)]
        public MappedItem SessionId
        {
            get { return this.sessionId; }
            set
            {
                // Unlike the display properties above, the identity setters and Visible raise
                // PropertyChanged on every assignment.
                sessionId = value;
                OnPropertyChanged("SessionId");
            }
        }
        /// <summary>
        /// Gets or sets the Job Guid
        /// </summary>
        [DataMember(Name = "JobId", Order = 8, IsRequired = false)]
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
        /// Gets or sets the Node Id
        /// </summary>
        [DataMember(Name = "NodeId", Order = 9, IsRequired = false)]
        public MappedItem NodeId
        {
            get { return this.nodeId; }
            set
            {
                nodeId = value;
                OnPropertyChanged("NodeId");
            }
        }

        /// <summary>
        /// Gets or sets an EPC that, if specified, will override all specified properties for selecting a <see cref="Agility.Sdk.Model.Processing.Job.Activity"/>.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming", 
            "CA1704:IdentifiersShouldBeSpelledCorrectly", 
            MessageId = "Epc", 
            Justification = "This is required")]
        [DataMember(Name = "Epc", Order = 10, IsRequired = false)]
        public MappedItem Epc
        {
            get { return this.epc; }
            set
            {
                epc = value;
                this.OnPropertyChanged("Epc");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ActivityActionButtonControl"/> is visible.
        /// </summary>
        [DataMember(Name = "Visible", Order = 11, IsRequired = false)]
        public Boolean Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                visible = value;
                OnPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the button is a primary button.
        /// </summary>
        [DataMember(Name = "IsPrimaryButton", Order = 12, IsRequired = false)]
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
            // The core control is created with the converted form identity, then the base helper
            // fills the shared FormControl fields. The cast throws if that helper returns a
            // different type.
            var coreActivityActionButton = new KCoreModel.ActivityActionButtonControl(base.FormIdentity.ConvertToCoreModel());
            coreActivityActionButton = (KCoreModel.ActivityActionButtonControl)this.ConvertToCoreModel(coreActivityActionButton);

            coreActivityActionButton.Text = this.Text;
            coreActivityActionButton.ResizeToFit = this.ResizeToFit;
            coreActivityActionButton.ImagePath = this.ImagePath;
            coreActivityActionButton.LoadFromStore = this.loadFromStore;
            // Cast to the enum without a range check, so an out-of-range Int16 becomes an
            // undefined TextAlignment.
            coreActivityActionButton.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)(Int16)this.TextAlignment;
            coreActivityActionButton.Font = this.Font.ConvertToCoreModel();
            coreActivityActionButton.ActivityActionButtonOptions = this.ActivityActionButtonOptions.ConvertToCoreModel();
            coreActivityActionButton.Visible = this.Visible;
            // A null mapped item is skipped, so the core object keeps its own default for that id.
            if (this.JobId != null)
                coreActivityActionButton.JobId = this.JobId.ConvertToCoreModel();
            if (this.SessionId != null)
                coreActivityActionButton.SessionId = this.SessionId.ConvertToCoreModel();
            if (this.NodeId != null)
                coreActivityActionButton.NodeId = this.NodeId.ConvertToCoreModel();
            if (this.Epc != null)
                coreActivityActionButton.Epc = this.Epc.ConvertToCoreModel();
            coreActivityActionButton.IsPrimaryButton = this.IsPrimaryButton;

            return coreActivityActionButton;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="System.ArgumentNullException">When <paramref name="coreModelObject" /> is null.</exception>
        public override void ConvertFromCoreModel(KCoreModel.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The argument must be a core ActivityActionButtonControl. Otherwise the cast gives
            // null and the reads below throw after the base conversion has already run.
            var coreActivityActionButton = coreModelObject as KCoreModel.ActivityActionButtonControl;
            // The base fields are converted before the button-specific ones.
            base.ConvertFromCoreModel(coreModelObject);

            this.Text = coreActivityActionButton.Text;
            this.ResizeToFit = coreActivityActionButton.ResizeToFit;
            this.TextAlignment = (Int16)coreActivityActionButton.TextAlignment;
            // Font and the options are updated in place, not replaced, so no Font or
            // ActivityActionButtonOptions change event is raised. Existing references stay valid.
            this.Font.ConvertFromCoreModel(coreActivityActionButton.Font);
            this.ImagePath = coreActivityActionButton.ImagePath;
            // Set through the property, so a LoadImageFromStore event is raised on change.
            this.LoadImageFromStore = coreActivityActionButton.LoadFromStore;
            this.ActivityActionButtonOptions.ConvertFromCoreModel(coreActivityActionButton.ActivityActionButtonOptions);
            // A null id in the core model leaves the current value as it is rather than clearing
            // it.
            if (coreActivityActionButton.JobId != null)
            {
                // A fresh MappedItem is assigned before it is filled, so the JobId event fires
                // while the item is still empty.
                this.JobId = new MappedItem();
                this.JobId.ConvertFromCoreModel(coreActivityActionButton.JobId);
            }
            if (coreActivityActionButton.SessionId != null)
            {
                this.SessionId = new MappedItem();
                this.SessionId.ConvertFromCoreModel(coreActivityActionButton.SessionId);
            }
            if (coreActivityActionButton.NodeId != null)
            {
                this.NodeId = new MappedItem();
                this.NodeId.ConvertFromCoreModel(coreActivityActionButton.NodeId);
            }
            if (coreActivityActionButton.Epc != null)
            {
                this.Epc = new MappedItem();
                this.Epc.ConvertFromCoreModel(coreActivityActionButton.Epc);
            }
            this.IsPrimaryButton = coreActivityActionButton.IsPrimaryButton;
            this.Visible = coreActivityActionButton.Visible;
        }

        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            // Adds no events of its own and only delegates to the base.
            base.CreateEvents();
        }
    }
}
