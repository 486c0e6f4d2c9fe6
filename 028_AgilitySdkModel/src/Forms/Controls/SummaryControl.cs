/*
 * Models a summary form control: colors, border, font, title, refresh interval, visibility, mapped
 * session and resource items and an optional work queue definition identity, each exposed as a
 * data member with change notification. It also maps the control to and from the core-model
 * SummaryControl. ConvertToCoreModel builds the core object from the converted form identity, lets
 * the base class fill the shared members, then copies this class's own members.
 * ConvertFromCoreModel lets the base read the shared members first and then copies the rest back.
 * Both constructors pre-create Font, SessionId and ResourceId, because ConvertFromCoreModel
 * converts into those existing instances instead of creating new ones.
 */
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms.Controls
{
    [DataContract(Name = "SummaryControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SummaryControl : FormControl, IExtensibleDataObject
    {
        /// <summary>
        /// Pre-creates the nested objects that ConvertFromCoreModel writes into and starts
        /// RefreshInterval at 0; Identity is left null.
        /// </summary>
        public SummaryControl()
        {
            Font = new FontInfo();
            RefreshInterval = 0;
            SessionId = new MappedItem();
            ResourceId = new MappedItem();
        }

        /// <summary>
        /// Passes the form identity and the summary control type, as a short, to the base
        /// constructor, then applies the same nested defaults as the parameterless constructor.
        /// </summary>
        public SummaryControl(FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.SummaryControl)
        {
            Font = new FontInfo();
            RefreshInterval = 0;
            SessionId = new MappedItem();
            ResourceId = new MappedItem();
        }

        private string foreColor;
        [DataMember(Name = "ForeColor", Order = 1, IsRequired = false)]
        public string ForeColor
        {
            get { return this.foreColor; }
            set
            {
                // String != compares contents, so assigning an equal string raises no
                // PropertyChanged event; the other setters that have this guard follow the same
                // pattern.
                if (this.foreColor != value)
                {
                    this.foreColor = value;
                    this.OnPropertyChanged("ForeColor");
                }
            }
        }

        private string backColor;
        [DataMember(Name = "BackColor", Order = 2, IsRequired = false)]
        public string BackColor
        {
            get { return this.backColor; }
            set
            {
                if (this.backColor != value)
                {
                    this.backColor = value;
                    this.OnPropertyChanged("BackColor");
                }
            }
        }

        private string borderColor;
        [DataMember(Name = "BorderColor", Order = 3, IsRequired = false)]
        public string BorderColor
        {
            get { return this.borderColor; }
            set
            {
                if (this.borderColor != value)
                {
                    this.borderColor = value;
                    this.OnPropertyChanged("BorderColor");
                }
            }
        }

        private short borderWidth;
        [DataMember(Name = "BorderWidth", Order = 4, IsRequired = false)]
        public short BorderWidth
        {
            get { return this.borderWidth; }
            set
            {
                if (this.borderWidth != value)
                {
                    this.borderWidth = value;
                    this.OnPropertyChanged("BorderWidth");
                }
            }
        }

        private FontInfo font;
        [DataMember(Name = "Font", Order = 5, IsRequired = false)]
        public FontInfo Font
        {
            get { return this.font; }
            set
            {
                if (this.font != value)
                {
                    this.font = value;
                    this.OnPropertyChanged("Font");
                }

            }
        }

        private short borderStyle;
        [DataMember(Name = "BorderStyle", Order = 6, IsRequired = false)]
        public short BorderStyle
        {
            get { return this.borderStyle; }
            set
            {
                if (this.borderStyle != value)
                {
                    this.borderStyle = value;
                    this.OnPropertyChanged("BorderStyle");
                }

            }
        }

        private MappedItem sessionId;
        [DataMember(Name = "SessionId", Order = 7, IsRequired = false)]
        public MappedItem SessionId
        {
            get { return this.sessionId; }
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
        /// Identity has no default and may stay null; both conversion methods test it for null
        /// before using it.
        /// </summary>
        WorkQueueDefinitions.WorkQueueDefinitionIdentity identity;
        [DataMember(Name = "Identity", Order = 8, IsRequired = false)]
        public WorkQueueDefinitions.WorkQueueDefinitionIdentity Identity
        {
            get { return this.identity; }
            set
            {
                // Unlike the other setters, this one has no equality check, so assigning the same
                // identity again still raises PropertyChanged.
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        private bool visible;
        [DataMember(Name = "Visible", Order = 9, IsRequired = false)]
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }

        private int refreshInterval;
        [DataMember(Name = "RefreshInterval", Order = 10, IsRequired = false)]
        public int RefreshInterval
        {
            get { return this.refreshInterval; }
            set
            {
                if (this.refreshInterval != value)
                {
                    this.refreshInterval = value;
                    this.OnPropertyChanged("RefreshInterval");
                }
            }
        }

        string titleText;
        [DataMember(Name = "TitleText", Order = 11, IsRequired = false)]
        public string TitleText
        {
            get { return this.titleText; }
            set
            {
                if (this.titleText != value)
                {
                    this.titleText = value;
                    this.OnPropertyChanged("TitleText");
                }
            }
        }

        private MappedItem resourceId;
        [DataMember(Name = "ResourceId", Order = 12, IsRequired = false)]
        public MappedItem ResourceId
        {
            get { return this.resourceId; }
            set
            {
                if (this.resourceId != value)
                {
                    this.resourceId = value;
                    this.OnPropertyChanged("ResourceId");
                }
            }
        }

        #region Core Model Conversion
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core control starts from the converted FormIdentity. The base class's
            // ConvertToCoreModel overload then fills the inherited members and returns the object,
            // and the cast back to SummaryControl lets the summary-specific members below be set
            // on it.
            DalsaTix.Core.Model.Forms.Controls.SummaryControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.SummaryControl(FormIdentity.ConvertToCoreModel());
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.SummaryControl)ConvertToCoreModel(coreModelObject); // Populate members from parent class

            coreModelObject.TitleText = this.TitleText;
            coreModelObject.ForeColor = this.ForeColor;
            coreModelObject.BackColor = this.BackColor;
            coreModelObject.BorderColor = this.BorderColor;
            coreModelObject.BorderWidth = this.BorderWidth;
            // A null Font is sent as a default FontInfo, since ConvertFromCoreModel reads it. The
            // SessionId, ResourceId and Identity below are checked instead, and when null they are
            // left at the core object's default.
            coreModelObject.Font = (this.Font ?? new FontInfo()).ConvertToCoreModel();
            // The short is cast straight to the core BorderStyle enumeration, with no check on its
            // range.
            coreModelObject.BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.BorderStyle;
            if (this.SessionId != null)
                coreModelObject.SessionId = this.SessionId.ConvertToCoreModel();
            if (this.ResourceId != null)
                coreModelObject.ResourceId = this.ResourceId.ConvertToCoreModel();
            coreModelObject.Visible = this.Visible;
            coreModelObject.RefreshInterval = this.RefreshInterval;
            if (this.Identity != null)
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();

            return coreModelObject;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The base conversion takes the general FormControl, and this cast copy gives access
            // to the summary-specific members read below.
            DalsaTix.Core.Model.Forms.Controls.SummaryControl coreSummaryControl = coreModelObject as DalsaTix.Core.Model.Forms.Controls.SummaryControl;

            // The base class reads the shared members before any summary-specific member is
            // assigned.
            base.ConvertFromCoreModel(coreModelObject);

            this.TitleText = coreSummaryControl.TitleText;
            this.ForeColor = coreSummaryControl.ForeColor;
            this.BackColor = coreSummaryControl.BackColor;
            this.BorderColor = coreSummaryControl.BorderColor;
            this.BorderWidth = coreSummaryControl.BorderWidth;
            // Font is converted into the existing instance rather than replaced, so any reference
            // already held to this.Font sees the new values.
            this.Font.ConvertFromCoreModel(coreSummaryControl.Font);

            this.BorderStyle = (short)coreSummaryControl.BorderStyle;
            // When the core SessionId or ResourceId is null, the matching mapped item keeps
            // whatever values it held before this call.
            if (coreSummaryControl.SessionId != null)
                this.SessionId.ConvertFromCoreModel(coreSummaryControl.SessionId);
            if (coreSummaryControl.ResourceId != null)
                this.ResourceId.ConvertFromCoreModel(coreSummaryControl.ResourceId);
            this.RefreshInterval = coreSummaryControl.RefreshInterval;
            this.Visible = coreSummaryControl.Visible;
            // State is an inherited member, but it is assigned here from the core control after
            // the base conversion has run.
            this.State = coreSummaryControl.State;
            if (coreSummaryControl.Identity != null)
            {
                // Identity receives a fresh instance on each conversion, so an Identity object
                // held from before is not modified; a null core Identity leaves the current value
                // in place.
                this.Identity = new WorkQueueDefinitions.WorkQueueDefinitionIdentity();
                this.Identity.ConvertFromCoreModel(coreSummaryControl.Identity);
            }
        }
        #endregion
    }
}
