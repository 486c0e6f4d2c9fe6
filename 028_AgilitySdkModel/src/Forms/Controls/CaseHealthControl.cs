/*
 * Describes a case-health display control as a serializable data contract with change
 * notification, and converts it to and from the core-model control of the same name. The
 * constructors create the nested Font and JobId objects. ConvertToCoreModel copies the shared
 * fields through the base class, then the case-health fields, and casts the short codes to core
 * enumerations. ConvertFromCoreModel does the reverse and recreates a missing Font or JobId before
 * filling it. Each setter calls OnPropertyChanged only on an actual change, and no
 * control-specific events are added because CreateEvents is not overridden.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Forms.Controls;
    using CoreModelBase = DalsaTix.Core.Model;
    using CoreModels = DalsaTix.Core.Model.Forms.Controls;

    [DataContract(Name = "CaseHealthControl", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CaseHealthControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Private Members
        /// <summary>
        /// Backing fields; border, client-id and view-state values are held as numeric codes of
        /// core enumeration values, and colours as strings.
        /// </summary>
        private string titleText;
        private string sessionId;
        private MappedItem jobId;
        private int refreshInterval;
        private string borderColor;
        private short borderWidth;
        private short borderStyle;
        private FontInfo font;
        private bool visible;
        private short clientIdMode;
        private bool enableTheming;
        private bool enableViewState;
        private short viewStateMode;
        private string backColor;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates Font and JobId so conversions can fill them in place; data contract
        /// deserialization skips constructors, so a deserialized instance has them only if the
        /// payload carries them.
        /// </summary>
        public CaseHealthControl()
        {
            this.Font = new FontInfo();
            this.JobId = new MappedItem();
        }

        /// <summary>
        /// Passes the identity and the CaseHealth control-type code to the base, so the control is
        /// typed from creation.
        /// </summary>
        public CaseHealthControl(FormIdentity formIdentity)
          : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.CaseHealth)
        {
            this.Font = new FontInfo();
            this.JobId = new MappedItem();
        }
        #endregion

        #region Data Members
        [DataMember(Name = "TitleText", IsRequired = false, Order = 1)]
        public string TitleText
        {
            get
            {
                return this.titleText;
            }

            set
            {
                if (this.titleText != value)
                {
                    this.titleText = value;
                    this.OnPropertyChanged("TitleText");
                }
            }
        }

        [DataMember(Name = "SessionId", IsRequired = false, Order = 1)]
        public string SessionId
        {
            get
            {
                return this.sessionId;
            }

            set
            {
                if (this.sessionId != value)
                {
                    this.sessionId = value;
                    this.OnPropertyChanged("SessionId");
                }
            }
        }

        /// <summary>
        /// May be null after assignment or deserialization; both conversions check for null before
        /// using it.
        /// </summary>
        [DataMember(Name = "JobId", IsRequired = false, Order = 1)]
        public MappedItem JobId
        {
            get
            {
                return this.jobId;
            }

            set
            {
                if (this.jobId != value)
                {
                    this.jobId = value;
                    this.OnPropertyChanged("JobId");
                }
            }
        }

        /// <summary>
        /// Copied to and from the core model as is, with no range check, so zero or negative values
        /// pass through.
        /// </summary>
        [DataMember(Name = "RefreshInterval", IsRequired = false, Order = 1)]
        public int RefreshInterval
        {
            get
            {
                return this.refreshInterval;
            }

            set
            {
                if (this.refreshInterval != value)
                {
                    this.refreshInterval = value;
                    this.OnPropertyChanged("RefreshInterval");
                }
            }
        }

        [DataMember(Name = "BorderColor", IsRequired = false, Order = 1)]
        public string BorderColor
        {
            get
            {
                return this.borderColor;
            }

            set
            {
                if (this.borderColor != value)
                {
                    this.borderColor = value;
                    this.OnPropertyChanged("BorderColor");
                }
            }
        }

        [DataMember(Name = "BorderWidth", IsRequired = false, Order = 1)]
        public short BorderWidth
        {
            get
            {
                return this.borderWidth;
            }

            set
            {
                if (this.borderWidth != value)
                {
                    this.borderWidth = value;
                    this.OnPropertyChanged("BorderWidth");
                }
            }
        }

        /// <summary>
        /// Holds the numeric code of a core BorderStyle value; conversion casts it without
        /// validation.
        /// </summary>
        [DataMember(Name = "BorderStyle", IsRequired = false, Order = 1)]
        public short BorderStyle
        {
            get
            {
                return this.borderStyle;
            }

            set
            {
                if (this.borderStyle != value)
                {
                    this.borderStyle = value;
                    this.OnPropertyChanged("BorderStyle");
                }
            }
        }

        [DataMember(Name = "Font", IsRequired = false, Order = 1)]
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
                    this.OnPropertyChanged("Font");
                }
            }
        }

        [DataMember(Name = "Visible", IsRequired = false, Order = 1)]
        public bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }

        /// <summary>
        /// ClientIdMode and, below, ViewStateMode hold numeric codes of core enumeration values and
        /// are cast without validation.
        /// </summary>
        [DataMember(Name = "ClientIdMode", IsRequired = false, Order = 1)]
        public short ClientIdMode
        {
            get
            {
                return this.clientIdMode;
            }

            set
            {
                if (this.clientIdMode != value)
                {
                    this.clientIdMode = value;
                    this.OnPropertyChanged("ClientIdMode");
                }
            }
        }

        /// <summary>
        /// The SuppressMessage attribute only silences a code-analysis naming rule and has no
        /// effect at runtime.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "This name should be required")]
        [DataMember(Name = "EnableTheming", IsRequired = false, Order = 1)]
        public bool EnableTheming
        {
            get
            {
                return this.enableTheming;
            }

            set
            {
                if (this.enableTheming != value)
                {
                    this.enableTheming = value;
                    this.OnPropertyChanged("EnableTheming");
                }
            }
        }

        [DataMember(Name = "EnableViewState", IsRequired = false, Order = 1)]
        public bool EnableViewState
        {
            get
            {
                return this.enableViewState;
            }

            set
            {
                if (this.enableViewState != value)
                {
                    this.enableViewState = value;
                    this.OnPropertyChanged("EnableViewState");
                }
            }
        }

        [DataMember(Name = "ViewStateMode", IsRequired = false, Order = 1)]
        public short ViewStateMode
        {
            get
            {
                return this.viewStateMode;
            }

            set
            {
                if (this.viewStateMode != value)
                {
                    this.viewStateMode = value;
                    this.OnPropertyChanged("ViewStateMode");
                }
            }
        }

        [DataMember(Name = "BackColor", IsRequired = false, Order = 1)]
        public string BackColor
        {
            get
            {
                return this.backColor;
            }

            set
            {
                if (this.backColor != value)
                {
                    this.backColor = value;
                    this.OnPropertyChanged("BackColor");
                }
            }
        }
        #endregion

        #region Public Methods

        #region CoreModel Conversion
        /// <summary>
        /// The core control is created with the converted identity, the base conversion copies the
        /// common fields and returns a FormControl that is cast back, and then the case-health
        /// fields are set.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            CoreModels.CaseHealthControl CoreModelCaseHealthControl = new DalsaTix.Core.Model.Forms.Controls.CaseHealthControl(this.FormIdentity.ConvertToCoreModel());

            CoreModelCaseHealthControl = (CoreModels.CaseHealthControl)base.ConvertToCoreModel(CoreModelCaseHealthControl);

            CoreModelCaseHealthControl.TitleText = this.TitleText;
            CoreModelCaseHealthControl.SessionId = this.SessionId;
            // With a null JobId the core control's JobId is left unassigned rather than set to
            // null.
            if (this.JobId != null)
            {
                CoreModelCaseHealthControl.JobId = this.JobId.ConvertToCoreModel();
            }

            CoreModelCaseHealthControl.RefreshInterval = this.RefreshInterval;
            CoreModelCaseHealthControl.BorderColor = this.BorderColor;
            CoreModelCaseHealthControl.BorderWidth = this.BorderWidth;
            // Plain casts: a BorderStyle of 9 becomes (BorderStyle)9 even if no member has that
            // value; ClientIdMode and ViewStateMode below behave the same way.
            CoreModelCaseHealthControl.BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.BorderStyle;
            // A null Font falls back to a new FontInfo, so the core control always receives a
            // converted font.
            CoreModelCaseHealthControl.Font = (this.Font ?? new FontInfo()).ConvertToCoreModel();
            CoreModelCaseHealthControl.Visible = this.Visible;
            CoreModelCaseHealthControl.ClientIdMode = (DalsaTix.Core.Model.Enumerations.ClientIdMode)this.ClientIdMode;
            CoreModelCaseHealthControl.EnableTheming = this.EnableTheming;
            CoreModelCaseHealthControl.EnableViewState = this.EnableViewState;
            CoreModelCaseHealthControl.ViewStateMode = (DalsaTix.Core.Model.Enumerations.ViewStateMode)this.ViewStateMode;
            CoreModelCaseHealthControl.BackColor = this.BackColor;

            return CoreModelCaseHealthControl;
        }

        /// <summary>
        /// Requires a non-null core CaseHealthControl; for any other control type the as-cast
        /// yields null and the reads below throw after the base fields were already copied.
        /// </summary>
        public override void ConvertFromCoreModel(CoreModelBase.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            CoreModels.CaseHealthControl CoreCaseHealthControl = coreModelObject as CoreModels.CaseHealthControl;
            base.ConvertFromCoreModel(coreModelObject);

            this.TitleText = CoreCaseHealthControl.TitleText;
            this.SessionId = CoreCaseHealthControl.SessionId;
            // A null core JobId leaves the current JobId untouched; otherwise a missing JobId is
            // created before being filled in place.
            if (CoreCaseHealthControl.JobId != null)
            {
                if (this.JobId == null)
                {
                    this.JobId = new MappedItem();
                }

                this.JobId.ConvertFromCoreModel(CoreCaseHealthControl.JobId);
            }

            this.RefreshInterval = CoreCaseHealthControl.RefreshInterval;
            this.BorderColor = CoreCaseHealthControl.BorderColor;
            this.BorderWidth = CoreCaseHealthControl.BorderWidth;
            this.BorderStyle = (short)CoreCaseHealthControl.BorderStyle;
            // A missing Font is created first, so the in-place fill below always has a target.
            if (this.Font == null)
            {
                this.Font = new FontInfo();
            }

            this.Font.ConvertFromCoreModel(CoreCaseHealthControl.Font);
            this.Visible = CoreCaseHealthControl.Visible;
            this.ClientIdMode = (short)CoreCaseHealthControl.ClientIdMode;
            this.EnableTheming = CoreCaseHealthControl.EnableTheming;
            this.EnableViewState = CoreCaseHealthControl.EnableViewState;
            this.ViewStateMode = (short)CoreCaseHealthControl.ViewStateMode;
            this.BackColor = CoreCaseHealthControl.BackColor;
        }
        #endregion
        #endregion
    }
}
