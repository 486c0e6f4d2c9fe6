/*
 * Describes a form button as a serializable data contract and converts it to and from the
 * core-model button control. Both constructors create the Confirmation and Font objects, which
 * ConvertFromCoreModel then fills in place and ConvertToCoreModel reads. ConvertToCoreModel builds
 * a new core button, lets the base class copy the shared control fields, then copies each button
 * field, casting the short-typed codes to core enumerations. ConvertFromCoreModel runs the same
 * mapping in reverse on an existing instance. CreateEvents appends a button-click event after the
 * base class has added its own events.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms.Events;
    using DalsaTix.Core.Model.Forms.Controls;
    using CoreModel = DalsaTix.Core.Model.Enumerations;
    using CoreModelBase = DalsaTix.Core.Model;
    using CoreModels = DalsaTix.Core.Model.Forms.Controls;

    /// <summary>
    /// The contract name and namespace decide the element names on the wire, so changing either
    /// changes the serialized form that peers must read.
    /// </summary>
    [DataContract(Name = "ButtonControl", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ButtonControl : FormControl, IExtensibleDataObject, Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModelBase.Forms.Controls.FormControl>
    {
        #region Private Members
        /// <summary>
        /// Backing fields for the data members below; each setter assigns only when the value
        /// differs, and only IsPrimaryButton raises a change notification.
        /// </summary>
        private string text;
        private bool causesValidataion;
        private ConfirmationDetails confirmation;
        private bool resizeToFit;
        private bool defaultButton;
        private bool dotNetButton;
        private short textAlignment;
        private FontInfo font;
        private string imagePath;
        private bool loadFromStore;
        private bool showValidationSummary;
        private bool isPrimaryButton;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates the nested Confirmation and Font so that ConvertFromCoreModel can fill them in
        /// place; data contract deserialization does not run constructors, so a deserialized
        /// instance has them only if the payload carries them.
        /// </summary>
        public ButtonControl()
        {
            this.Confirmation = new ConfirmationDetails();
            this.Font = new FontInfo();
        }

        /// <summary>
        /// Passes the identity and the Button control-type code to the base, so the control is
        /// typed as a button from creation; the nested objects are created as in the parameterless
        /// constructor.
        /// </summary>
        public ButtonControl(FormIdentity formIdentity)
          : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.Button)
        {
            this.Confirmation = new ConfirmationDetails();
            this.Font = new FontInfo();
        }
        #endregion

        #region Properties

        #region Data Members
        [DataMember(Name = "Text", IsRequired = false, Order = 0)]
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                if (this.text != value)
                {
                    this.text = value;
                }
            }
        }

        [DataMember(Name = "CausesValidation", IsRequired = false, Order = 1)]
        public bool CausesValidation
        {
            get
            {
                return this.causesValidataion;
            }

            set
            {
                if (this.causesValidataion != value)
                {
                    this.causesValidataion = value;
                }
            }
        }

        /// <summary>
        /// May be null after assignment or deserialization; ConvertToCoreModel skips a null value,
        /// while ConvertFromCoreModel needs an instance whenever the core control has a
        /// confirmation.
        /// </summary>
        [DataMember(Name = "Confirmation", IsRequired = false, Order = 2)]
        public ConfirmationDetails Confirmation
        {
            get
            {
                return this.confirmation;
            }

            set
            {
                if (this.confirmation != value)
                {
                    this.confirmation = value;
                }
            }
        }

        [DataMember(Name = "ResizeToFit", IsRequired = false, Order = 3)]
        public bool ResizeToFit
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
                }
            }
        }

        [DataMember(Name = "DefaultButton", IsRequired = false, Order = 4)]
        public bool DefaultButton
        {
            get
            {
                return this.defaultButton;
            }

            set
            {
                if (this.defaultButton != value)
                {
                    this.defaultButton = value;
                }
            }
        }

        [DataMember(Name = "DotNetButton", IsRequired = false, Order = 5)]
        public bool DotNetButton
        {
            get
            {
                return this.dotNetButton;
            }

            set
            {
                if (this.dotNetButton != value)
                {
                    this.dotNetButton = value;
                }
            }
        }

        /// <summary>
        /// Holds the numeric code of a core TextAlignment value; conversion casts it without a
        /// range check, so any short round-trips unchanged.
        /// </summary>
        [DataMember(Name = "TextAlignment", IsRequired = false, Order = 6)]
        public short TextAlignment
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
                }
            }
        }

        /// <summary>
        /// ConvertToCoreModel falls back to a default FontInfo when this is null, but
        /// ConvertFromCoreModel fills it in place and needs an instance.
        /// </summary>
        [DataMember(Name = "Font", IsRequired = false, Order = 7)]
        public FontInfo Font
        {
            get
            {
                return this.font;
            }

            set
            {
                if (this.font != value)
                {
                    this.font = value;
                }
            }
        }

        [DataMember(Name = "ImagePath", IsRequired = false, Order = 8)]
        public string ImagePath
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
                }
            }
        }

        /// <summary>
        /// Serialized as LoadImageFromStore but backed by loadFromStore, which both conversions
        /// read or write directly and map to the core LoadFromStore.
        /// </summary>
        [DataMember(Name = "LoadImageFromStore", IsRequired = false, Order = 9)]
        public bool LoadImageFromStore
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
                }
            }
        }

        [DataMember(Name = "ShowValidationSummary", IsRequired = false, Order = 10)]
        public bool ShowValidationSummary
        {
            get { return this.showValidationSummary; }
            set
            {
                if (this.showValidationSummary != value)
                {
                    this.showValidationSummary = value;
                }
            }
        }

        /// <summary>
        /// The only button property that calls OnPropertyChanged; it runs after the field is
        /// updated and only on an actual change.
        /// </summary>
        [DataMember(Name = "IsPrimaryButton", IsRequired = false, Order = 11)]
        public bool IsPrimaryButton
        {
            get { return this.isPrimaryButton; }
            set
            {
                if (this.isPrimaryButton != value)
                {
                    this.isPrimaryButton = value;
                    this.OnPropertyChanged("IsPrimaryButton");
                }
            }
        }

        /// <summary>
        /// Auto-properties with no equality check or notification; ButtonType holds the numeric
        /// code of a core ButtonType value.
        /// </summary>
        [DataMember(Name = "IsSubmitButton", IsRequired = false, Order = 12)]
        public bool IsSubmitButton { get; set; }

        [DataMember(Name = "ButtonType", IsRequired = false, Order = 13)]
        public short ButtonType { get; set; }

        #endregion
        #endregion

        #region Public Methods

        #region CoreModel Conversion
        /// <summary>
        /// Order matters here: the core button is created with the converted identity, the base
        /// conversion copies the common FormControl fields, and only then are the button-specific
        /// fields set.
        /// </summary>
        public override CoreModelBase.Forms.Controls.FormControl ConvertToCoreModel()
        {
            CoreModels.ButtonControl CoreModelButtonControl = new CoreModels.ButtonControl(this.FormIdentity.ConvertToCoreModel());

            // The base conversion returns the control typed as the core FormControl, so it is cast
            // back to reach the button members.
            CoreModelButtonControl = (CoreModels.ButtonControl)base.ConvertToCoreModel(CoreModelButtonControl);

            CoreModelButtonControl.Text = this.Text;
            CoreModelButtonControl.CausesValidation = this.CausesValidation;
            // With a null Confirmation the core control's Confirmation is left unassigned rather
            // than set to null.
            if (this.Confirmation != null)
            {
                CoreModelButtonControl.Confirmation = this.Confirmation.ConvertToCoreModel();
            }

            CoreModelButtonControl.ResizeToFit = this.ResizeToFit;
            CoreModelButtonControl.DefaultButton = this.DefaultButton;
            CoreModelButtonControl.DotNetButton = this.DotNetButton;
            CoreModelButtonControl.ImagePath = this.ImagePath;
            CoreModelButtonControl.LoadFromStore = this.loadFromStore;
            // Plain casts do not validate: a TextAlignment of 7 becomes (TextAlignment)7 even if
            // no member has that value, and ButtonType below behaves the same way.
            CoreModelButtonControl.TextAlignment = (CoreModel.TextAlignment)this.TextAlignment;
            // A null Font falls back to a new FontInfo, so the core control always receives a
            // converted font.
            CoreModelButtonControl.Font = (this.Font ?? new FontInfo()).ConvertToCoreModel();
            CoreModelButtonControl.ShowValidationSummary = this.ShowValidationSummary;
            CoreModelButtonControl.IsPrimaryButton = this.IsPrimaryButton;
            CoreModelButtonControl.IsSubmitButton = this.IsSubmitButton;
            CoreModelButtonControl.ButtonType = (CoreModel.ButtonType)this.ButtonType;

            return CoreModelButtonControl;
        }

        /// <summary>
        /// Requires a non-null core ButtonControl; the as-cast yields null for any other control
        /// type, and the button reads below would then throw after the base fields were already
        /// copied.
        /// </summary>
        public override void ConvertFromCoreModel(CoreModelBase.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            CoreModels.ButtonControl CoreButtonControl = coreModelObject as CoreModels.ButtonControl;
            base.ConvertFromCoreModel(coreModelObject);

            this.Text = CoreButtonControl.Text;
            this.CausesValidation = CoreButtonControl.CausesValidation;
            if (CoreButtonControl.Confirmation != null)
            {
                // Filled in place, so the existing Confirmation instance is kept and updated; a
                // null core Confirmation leaves the current one untouched.
                this.Confirmation.ConvertFromCoreModel(CoreButtonControl.Confirmation);
            }

            this.ResizeToFit = CoreButtonControl.ResizeToFit;
            this.DefaultButton = CoreButtonControl.DefaultButton;
            this.DotNetButton = CoreButtonControl.DotNetButton;
            this.TextAlignment = (short)CoreButtonControl.TextAlignment;
            // Also filled in place, so Font must already exist here.
            this.Font.ConvertFromCoreModel(CoreButtonControl.Font);
            this.ImagePath = CoreButtonControl.ImagePath;
            // Writes the field directly; the effect matches the setter, which raises no
            // notification.
            this.loadFromStore = CoreButtonControl.LoadFromStore;
            this.ShowValidationSummary = CoreButtonControl.ShowValidationSummary;
            this.IsPrimaryButton = CoreButtonControl.IsPrimaryButton;
            this.IsSubmitButton = CoreButtonControl.IsSubmitButton;
            this.ButtonType = (short)CoreButtonControl.ButtonType;
        }
        #endregion

        #region Create Form Events

        /// <summary>
        /// Base events are added first, then one ButtonClick event with an empty, non-null action
        /// collection.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
            FormEvent buttonClickEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.ButtonClick
            };

            this.FormControlEvents.Add(buttonClickEvent);
        }
        #endregion
        #endregion
    }
}
