/*
 * Describes a canvas control on a form as a serializable data contract holding visibility, text
 * alignment, font, border and colour settings, and maps it to and from the matching core-model
 * control. Each property setter stores a new value and raises a change notification only when it
 * differs from the current one. ConvertToCoreModel builds a core control from the form identity,
 * runs the inherited conversion on it, then copies these settings, converting Font through
 * FontInfo. ConvertFromCoreModel runs the inherited conversion first, then copies the settings
 * back and fills the existing Font in place. CreateEvents extends the inherited event list with
 * ten events, each starting with an empty action collection.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Forms.Events;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Clients that exchange this type match on this namespace and name, so changing either changes
    /// the wire contract even if the class name stays the same.
    /// </summary>
    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="CanvasControl")]
    public class CanvasControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        
        private bool visible;
        
        /// <summary>
        /// Held as a raw short with no range check; ConvertToCoreModel hands it to the core control
        /// unchanged.
        /// </summary>
        private short textAlignment;
        
        /// <summary>
        /// Both constructors create a FontInfo here, so both conversion methods can call into Font
        /// without a null check.
        /// </summary>
        private FontInfo font;
        
        private short border;
        
        /// <summary>
        /// Colour strings are never parsed or validated here, so any text, an empty string or null
        /// passes through both conversions as is.
        /// </summary>
        private string borderColor;
        
        private string backgroundColor;
        
        /// <summary>
        /// Even without a form identity the Font is created, so a control built this way can be
        /// converted straight away.
        /// </summary>
        public CanvasControl()
        {
            this.Font = new FontInfo();
        }
        
        /// <summary>
        /// Passes the form identity and the constant 52 to the base constructor, then creates the
        /// Font the same way as the parameterless constructor.
        /// </summary>
        public CanvasControl(FormIdentity formIdentity) : 
                base(formIdentity, 52)
        {
            this.Font = new FontInfo();
        }
        
        /// <summary>
        /// IsRequired=false lets a message omit this member; it then keeps the default false. The
        /// data contract serializer writes inherited members before this class's members, which
        /// follow their Order values.
        /// </summary>
        [DataMember(Name="Visible", Order=1, IsRequired=false)]
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                // Comparing before assigning means setting the same value twice raises only one
                // PropertyChanged.
                if ((this.visible != value))
                {
                    this.visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }
        
        [DataMember(Name="TextAlignment", Order=2, IsRequired=false)]
        public short TextAlignment
        {
            get
            {
                return this.textAlignment;
            }
            set
            {
                if ((this.textAlignment != value))
                {
                    this.textAlignment = value;
                    this.OnPropertyChanged("TextAlignment");
                }
            }
        }
        
        [DataMember(Name="Font", Order=3, IsRequired=false)]
        public FontInfo Font
        {
            get
            {
                return this.font;
            }
            set
            {
                // For FontInfo this compares references unless that type overloads the operator,
                // so assigning a different instance with equal contents still raises the
                // notification.
                if ((this.font != value))
                {
                    this.font = value;
                    this.OnPropertyChanged("Font");
                }
            }
        }
        
        [DataMember(Name="Border", Order=4, IsRequired=false)]
        public short Border
        {
            get
            {
                return this.border;
            }
            set
            {
                if ((this.border != value))
                {
                    this.border = value;
                    this.OnPropertyChanged("Border");
                }
            }
        }
        
        [DataMember(Name="BorderColor", Order=5, IsRequired=false)]
        public string BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string from another
                // instance raises no notification.
                if ((this.borderColor != value))
                {
                    this.borderColor = value;
                    this.OnPropertyChanged("BorderColor");
                }
            }
        }
        
        [DataMember(Name="BackgroundColor", Order=6, IsRequired=false)]
        public string BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
            set
            {
                if ((this.backgroundColor != value))
                {
                    this.backgroundColor = value;
                    this.OnPropertyChanged("BackgroundColor");
                }
            }
        }
        
        /// <summary>
        /// Produces a new core canvas control each call; this object is only read, never changed.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // FormIdentity must be set here; its converted form is what the core control is
            // constructed with.
            DalsaTix.Core.Model.Forms.Controls.CanvasControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.CanvasControl(this.FormIdentity.ConvertToCoreModel());
            // The inherited overload receives the new object and its result is cast back, so that
            // overload must return a core canvas control or the cast throws InvalidCastException.
            coreModelObject = ((DalsaTix.Core.Model.Forms.Controls.CanvasControl)(this.ConvertToCoreModel(coreModelObject)));
            coreModelObject.Visible = this.Visible;
            // Font is converted into a new core font rather than shared; it must be non-null,
            // which holds unless a caller has set Font to null.
            coreModelObject.Font = this.Font.ConvertToCoreModel();
            coreModelObject.TextAlignment = this.TextAlignment;
            coreModelObject.Border = this.Border;
            coreModelObject.BorderColor = this.BorderColor;
            coreModelObject.BackgroundColor = this.BackgroundColor;
            return coreModelObject;
        }
        
        /// <summary>
        /// Overwrites this control's state from a core control, leaving the Font instance itself in
        /// place.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Null input is rejected before any field is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Callers must pass a core canvas control: the as cast yields null for any other
            // control type, and every read below depends on this reference.
            DalsaTix.Core.Model.Forms.Controls.CanvasControl coreObject = (coreModelObject as DalsaTix.Core.Model.Forms.Controls.CanvasControl);
            // Inherited fields are copied first, so change handlers fired by the setters below
            // already see the updated base values.
            base.ConvertFromCoreModel(coreModelObject);
            this.Visible = coreObject.Visible;
            // Fills the existing FontInfo instead of assigning a new one, so the Font setter is
            // not called and any other holder of this FontInfo sees the new values.
            this.Font.ConvertFromCoreModel(coreObject.Font);
            this.TextAlignment = coreObject.TextAlignment;
            this.Border = coreObject.Border;
            this.BorderColor = coreObject.BorderColor;
            this.BackgroundColor = coreObject.BackgroundColor;
        }
        
        /// <summary>
        /// Base events are added first, then ten more whose event types run from 75 to 84 in
        /// ascending order.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
            // Each event gets its own new action collection, so actions added to one event never
            // appear on another.
            FormEvent FormControlEventAfterNavigateRedirect = new FormEvent();
            FormControlEventAfterNavigateRedirect.Actions = new FormActionSummaryCollection();
            FormControlEventAfterNavigateRedirect.EventType = 75;
            this.FormControlEvents.Add(FormControlEventAfterNavigateRedirect);
            FormEvent FormControlEventOnClientClick = new FormEvent();
            FormControlEventOnClientClick.Actions = new FormActionSummaryCollection();
            FormControlEventOnClientClick.EventType = 76;
            this.FormControlEvents.Add(FormControlEventOnClientClick);
            FormEvent FormControlEventOnClientClose = new FormEvent();
            FormControlEventOnClientClose.Actions = new FormActionSummaryCollection();
            FormControlEventOnClientClose.EventType = 77;
            this.FormControlEvents.Add(FormControlEventOnClientClose);
            FormEvent FormControlEventOnClientExitEditMode = new FormEvent();
            FormControlEventOnClientExitEditMode.Actions = new FormActionSummaryCollection();
            FormControlEventOnClientExitEditMode.EventType = 78;
            this.FormControlEvents.Add(FormControlEventOnClientExitEditMode);
            FormEvent FormControlEventOnClientGotFocus = new FormEvent();
            FormControlEventOnClientGotFocus.Actions = new FormActionSummaryCollection();
            FormControlEventOnClientGotFocus.EventType = 79;
            this.FormControlEvents.Add(FormControlEventOnClientGotFocus);
            FormEvent FormControlEventOnClientLocationChanged = new FormEvent();
            FormControlEventOnClientLocationChanged.Actions = new FormActionSummaryCollection();
            FormControlEventOnClientLocationChanged.EventType = 80;
            this.FormControlEvents.Add(FormControlEventOnClientLocationChanged);
            FormEvent FormControlEventOnClientLostFocus = new FormEvent();
            FormControlEventOnClientLostFocus.Actions = new FormActionSummaryCollection();
            FormControlEventOnClientLostFocus.EventType = 81;
            this.FormControlEvents.Add(FormControlEventOnClientLostFocus);
            FormEvent FormControlEventOnClientOpen = new FormEvent();
            FormControlEventOnClientOpen.Actions = new FormActionSummaryCollection();
            FormControlEventOnClientOpen.EventType = 82;
            this.FormControlEvents.Add(FormControlEventOnClientOpen);
            FormEvent FormControlEventOnClientShortCut = new FormEvent();
            FormControlEventOnClientShortCut.Actions = new FormActionSummaryCollection();
            FormControlEventOnClientShortCut.EventType = 83;
            this.FormControlEvents.Add(FormControlEventOnClientShortCut);
            FormEvent FormControlEventOnClientSizeChanged = new FormEvent();
            FormControlEventOnClientSizeChanged.Actions = new FormActionSummaryCollection();
            FormControlEventOnClientSizeChanged.EventType = 84;
            this.FormControlEvents.Add(FormControlEventOnClientSizeChanged);
        }
    }
}
