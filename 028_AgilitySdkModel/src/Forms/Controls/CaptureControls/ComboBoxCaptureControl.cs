/*
 * Maps a combo-box capture control between the SDK data contract and the server model. Each
 * property keeps its value in a private field, and every setter except GeneralFormType raises a
 * change notification only when the value really changes. ConvertToCoreModel builds a new server
 * object, lets the drop-down base fill the shared properties, then copies the capture fields.
 * ConvertFromCoreModel runs the base mapping first and then reads the same fields back, so a new
 * field must be added in both directions. CreateEvents extends the base event list with a
 * state-changed event.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Events;
using ServerEnum = DalsaTix.Core.Model.Enumerations;
using ServerModel = DalsaTix.Core.Model.Forms.Controls;
using ServerCaptureModel = DalsaTix.Core.Model.Forms.Controls.CaptureControls;

namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// ComboBoxCaptureControl
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComboBoxCaptureControl")]
    public class ComboBoxCaptureControl : DropDownListControl
    {
        /// <summary>
        /// FieldName
        /// </summary>
        private string fieldName;

        /// <summary>
        /// Editable
        /// </summary>
        private bool editable;

        /// <summary>
        /// ComboBoxBehavior
        /// </summary>
        private short behaviour;

        /// <summary>
        /// ShowMiniViewer
        /// </summary>
        private bool showMiniViewer;

        /// <summary>
        /// MiniViewer Height
        /// </summary>
        private int miniViewerHeight;

        /// <summary>
        /// MiniViewer Width
        /// </summary>
        private int miniViewerWidth;

        /// <summary>
        /// MiniViewer Position
        /// </summary>
        private short miniViewerPosition;

        /// <summary>
        /// General formtype
        /// </summary>
        private short generalFormType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCaptureControl"/> class.
        /// </summary>
        public ComboBoxCaptureControl()
        {
            // Fixes the control type for instances built in code; DataContractSerializer does not
            // run constructors, so deserialized instances take ControlType from the payload
            // instead.
            this.ControlType = (short)ServerEnum.FormControlType.FormControlComboBoxCapture;
            // Sets the match type to 0, which is also the starting value of a short auto-property,
            // so both constructors begin with the same match type.
            this.AutoCompleteMatchType = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxCaptureControl"/> class.
        /// </summary>
        /// <param name="formIdentity">FormIdentity Object</param>
        public ComboBoxCaptureControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            // This path leaves AutoCompleteMatchType untouched, so it keeps its default of 0.
            this.ControlType = (short)ServerEnum.FormControlType.FormControlComboBoxCapture;
        }

        /// <summary>
        /// Gets or sets FieldName
        /// </summary>
        [DataMember(IsRequired = false, Name = "FieldName", Order = 4)]
        public string FieldName
        {
            get
            {
                return this.fieldName;
            }

            set
            {
                // String != compares by value, so assigning an equal string, even a distinct
                // instance, is skipped and raises no notification.
                if (this.fieldName != value)
                {
                    this.fieldName = value;
                    this.OnPropertyChanged("FieldName");
                }
            }
        }

        /// <summary>
        /// FieldDefinition
        /// </summary>
        [DataMember(IsRequired = false, Name = "FieldDefinition", Order = 1)]
        public object FieldDefinition { get; set; }

        /// <summary>
        /// Runtime Field
        /// </summary>
        [DataMember(IsRequired = false, Name = "RuntimeField", Order = 1)]
        public object RuntimeField { get; set; }

        /// <summary>
        /// Gets or sets Editable
        /// </summary>
        [DataMember(IsRequired = false, Name = "Editable", Order = 5)]
        public bool Editable
        {
            get
            {
                return this.editable;
            }

            set
            {
                // Same guard as FieldName: reassigning the current value does nothing, and only a
                // real change notifies listeners.
                if (this.editable != value)
                {
                    this.editable = value;
                    this.OnPropertyChanged("Editable");
                }
            }
        }

        /// <summary>
        /// Gets or sets Behaviour
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Behaviour",
            Justification = "This is Required")]
        [DataMember(IsRequired = false, Name = "Behaviour", Order = 6)]
        public short Behaviour
        {
            get
            {
                return this.behaviour;
            }

            set
            {
                // Behaviour is stored as a raw short with no range check, so any value is kept and
                // later cast to the server enum unchanged.
                if (this.behaviour != value)
                {
                    this.behaviour = value;
                    this.OnPropertyChanged("Behaviour");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show mini viewer].
        /// </summary>
        [DataMember(IsRequired = false, Name = "ShowMiniViewer", Order = 7)]
        public bool ShowMiniViewer
        {
            get
            {
                return this.showMiniViewer;
            }

            set
            {
                if (this.showMiniViewer != value)
                {
                    this.showMiniViewer = value;
                    this.OnPropertyChanged("ShowMiniViewer");
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the mini viewer.
        /// </summary>
        /// <value>
        /// The height of the mini viewer.
        /// </value>
        [DataMember(IsRequired = false, Name = "MiniViewerHeight", Order = 8)]
        public int MiniViewerHeight
        {
            get
            {
                return this.miniViewerHeight;
            }

            set
            {
                if (this.miniViewerHeight != value)
                {
                    this.miniViewerHeight = value;
                    this.OnPropertyChanged("MiniViewerHeight");
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the mini viewer.
        /// </summary>
        /// <value>
        /// The width of the mini viewer.
        /// </value>
        [DataMember(IsRequired = false, Name = "MiniViewerWidth", Order = 9)]
        public int MiniViewerWidth
        {
            get
            {
                return this.miniViewerWidth;
            }

            set
            {
                if (this.miniViewerWidth != value)
                {
                    this.miniViewerWidth = value;
                    this.OnPropertyChanged("MiniViewerWidth");
                }
            }
        }

        /// <summary>
        /// Gets or sets the position of the mini viewer.
        /// </summary>
        /// <value>
        /// The position of the mini viewer.
        /// </value>
        [DataMember(IsRequired = false, Name = "MiniViewerPosition", Order = 10)]
        public short MiniViewerPosition
        {
            get
            {
                return this.miniViewerPosition;
            }

            set
            {
                if (this.miniViewerPosition != value)
                {
                    this.miniViewerPosition = value;
                    this.OnPropertyChanged("MiniViewerPosition");
                }
            }
        }

        /// <summary>
        /// General form type
        /// </summary>
        [DataMember(IsRequired = false, Name = "GeneralFormType", Order = 11)]
        public short GeneralFormType
        {
            get
            {
                return this.generalFormType;
            }

            set
            {
                if (this.generalFormType != value)
                {
                   // Unlike the other setters, this one raises no PropertyChanged, so bound
                   // listeners are not told when GeneralFormType changes.
                   this.generalFormType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the AutoCompleteMatchType.
        /// </summary>
        [DataMember(IsRequired = false, Name = "AutoCompleteMatchType", Order = 12)]
        public short AutoCompleteMatchType { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Server model object</returns>
        public override ServerModel.FormControl ConvertToCoreModel()
        {
            // FormIdentity must be set: its conversion is called directly, so a null identity
            // throws a NullReferenceException before any server object exists.
            ServerCaptureModel.ComboBoxCaptureControl comboBoxCapture = new ServerCaptureModel.ComboBoxCaptureControl(
                this.FormIdentity.ConvertToCoreModel());

            // The base conversion fills the drop-down properties on this same object and returns
            // it typed as the base; the cast back restores access to the capture members.
            comboBoxCapture = (ServerCaptureModel.ComboBoxCaptureControl)base.ConvertToCoreModel(comboBoxCapture);

            // The ReadOnly assignment that follows goes through the drop-down list type, so it
            // binds to the member as that type declares it rather than to any same-named member on
            // the capture type.
            comboBoxCapture.FieldName = this.FieldName;
            ((ServerModel.DropDownListControl)comboBoxCapture).ReadOnly = this.ReadOnly;
            comboBoxCapture.RuntimeField = this.RuntimeField;
            comboBoxCapture.FieldDefinition = this.FieldDefinition;
            comboBoxCapture.Editable = this.Editable;
            // Casting a short to an enum never validates, so a value such as 7 becomes
            // (Behaviour)7 even if no member has that value; the same holds for every enum cast
            // below.
            comboBoxCapture.Behaviour = (ServerEnum.Behaviour)this.Behaviour;
            comboBoxCapture.ShowMiniViewer = this.ShowMiniViewer;
            comboBoxCapture.MiniViewerHeight = this.MiniViewerHeight;
            comboBoxCapture.MiniViewerWidth = this.MiniViewerWidth;
            comboBoxCapture.MiniViewerPosition = (ServerEnum.MiniViewerPosition)this.MiniViewerPosition;
            comboBoxCapture.GeneralFormType = (ServerEnum.GeneralFormType)this.GeneralFormType;
            // A control left at the constructor default sends
            // (CaptureComboBoxAutoCompleteMatchType)0 to the server.
            comboBoxCapture.AutoCompleteMatchType = (ServerEnum.CaptureComboBoxAutoCompleteMatchType)this.AutoCompleteMatchType;

            return comboBoxCapture;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">Server model object</param>
        public override void ConvertFromCoreModel(ServerModel.FormControl coreModelObject)
        {
            // Only null is rejected here; whether the type is right is left to the as-cast that
            // follows.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The argument must be a server ComboBoxCaptureControl: for any other type the as-cast
            // yields null, the base mapping still runs, and the first field read then throws,
            // leaving this instance partly updated.
            ServerCaptureModel.ComboBoxCaptureControl comboBoxCapture = coreModelObject as ServerCaptureModel.ComboBoxCaptureControl;
            // The base mapping runs before any capture field is read.
            base.ConvertFromCoreModel(coreModelObject);

            // Assigning through the public setters raises PropertyChanged for each value that
            // differs from the current one, except GeneralFormType.
            this.FieldName = comboBoxCapture.FieldName;
            this.ReadOnly = ((ServerModel.DropDownListControl)comboBoxCapture).ReadOnly;
            this.RuntimeField = comboBoxCapture.RuntimeField;
            this.FieldDefinition = comboBoxCapture.FieldDefinition;
            this.Editable = comboBoxCapture.Editable;
            // Enum-to-short keeps the underlying number, so a short sent by ConvertToCoreModel
            // comes back unchanged; for example 3 goes out as (Behaviour)3 and returns as 3.
            this.Behaviour = (short)comboBoxCapture.Behaviour;
            this.ShowMiniViewer = comboBoxCapture.ShowMiniViewer;
            this.MiniViewerHeight = comboBoxCapture.MiniViewerHeight;
            this.MiniViewerWidth = comboBoxCapture.MiniViewerWidth;
            this.MiniViewerPosition = (short)comboBoxCapture.MiniViewerPosition;
            this.GeneralFormType = (short)comboBoxCapture.GeneralFormType;
            this.AutoCompleteMatchType = (short)comboBoxCapture.AutoCompleteMatchType;
        }

        /// <summary>
        /// Prepares the control events.
        /// </summary>
        public override void CreateEvents()
        {
            // Base events are created first, and this override only appends to the list.
            base.CreateEvents();

            // The event starts with an empty action collection, so it triggers nothing until
            // actions are added to it.
            FormEvent formEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)ServerEnum.FormEventType.ControlStateChanged
            };

            // Each call appends one more ControlStateChanged event, and nothing here checks for an
            // existing one, so calling CreateEvents twice leaves two such events.
            this.FormControlEvents.Add(formEvent);
        }       
    }
}
