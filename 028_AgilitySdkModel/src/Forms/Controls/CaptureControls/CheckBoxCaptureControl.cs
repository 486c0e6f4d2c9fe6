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
    /// CheckBoxCaptureControl
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "CheckBoxCaptureControl")]
    public class CheckBoxCaptureControl : CheckBoxControl
    {
        /// <summary>
        /// FieldName
        /// </summary>
        private string fieldName;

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
        /// Initializes a new instance of the <see cref="CheckBoxCaptureControl"/> class.
        /// </summary>
        public CheckBoxCaptureControl()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxCaptureControl"/> class.
        /// </summary>
        /// <param name="formIdentity">FormIdentity Object</param>
        public CheckBoxCaptureControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            // Only this constructor sets ControlType; the parameterless one leaves whatever the
            // base class assigns.
            this.ControlType = (short)ServerEnum.FormControlType.FormControlCheckBoxCapture;
        }

        /// <summary>
        /// Gets or sets FieldName
        /// </summary>
        [DataMember(IsRequired = false, Name = "FieldName", Order = 1)]
        public string FieldName
        {
            get
            {
                return this.fieldName;
            }

            set
            {
                // Notifies listeners only when the name actually changes.
                if (this.fieldName != value)
                {
                    this.fieldName = value;
                    this.OnPropertyChanged("FieldName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets FieldDefinition
        /// </summary>
        [DataMember(IsRequired = false, Name = "FieldDefinition", Order = 3)]
        public object FieldDefinition { get; set; }

        /// <summary>
        /// Gets or sets Runtime Field
        /// </summary>
        [DataMember(IsRequired = false, Name = "RuntimeField", Order = 4)]
        public object RuntimeField { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show mini viewer].
        /// </summary>
        [DataMember(IsRequired = false, Name = "ShowMiniViewer", Order = 5)]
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
        [DataMember(IsRequired = false, Name = "MiniViewerHeight", Order = 6)]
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
        [DataMember(IsRequired = false, Name = "MiniViewerWidth", Order = 7)]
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
        [DataMember(IsRequired = false, Name = "MiniViewerPosition", Order = 8)]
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
        [DataMember(IsRequired = false, Name = "GeneralFormType", Order = 9)]
        public short GeneralFormType
        {
            get
            {
                return this.generalFormType;
            }

            // Unlike the other properties, this setter raises no change notification.
            set
            {
                if (this.generalFormType != value)
                {
                   this.generalFormType = value;
                }
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Server model object</returns>
        public override ServerModel.FormControl ConvertToCoreModel()
        {
            ServerCaptureModel.CheckBoxCaptureControl checkBoxCaptureControl = new ServerCaptureModel.CheckBoxCaptureControl(
                this.FormIdentity.ConvertToCoreModel());

            // The base check box conversion runs first, then the capture fields are copied onto
            // the same object.
            checkBoxCaptureControl = (ServerCaptureModel.CheckBoxCaptureControl)base.ConvertToCoreModel(checkBoxCaptureControl);

            checkBoxCaptureControl.FieldName = this.FieldName;
            ((ServerModel.CheckBoxControl)checkBoxCaptureControl).ReadOnly = this.ReadOnly;
            // RuntimeField and FieldDefinition are passed as the same object references, not
            // converted.
            checkBoxCaptureControl.RuntimeField = this.RuntimeField;
            checkBoxCaptureControl.FieldDefinition = this.FieldDefinition;
            checkBoxCaptureControl.ShowMiniViewer = this.ShowMiniViewer;
            checkBoxCaptureControl.MiniViewerHeight = this.MiniViewerHeight;
            checkBoxCaptureControl.MiniViewerWidth = this.MiniViewerWidth;
            // Position and form type are plain casts from short; unknown numbers pass through as
            // undefined enum values.
            checkBoxCaptureControl.MiniViewerPosition = (ServerEnum.MiniViewerPosition)this.MiniViewerPosition;
            checkBoxCaptureControl.GeneralFormType = (ServerEnum.GeneralFormType)this.GeneralFormType;

            return checkBoxCaptureControl;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">Server model object</param>
        public override void ConvertFromCoreModel(ServerModel.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Null for a server object of another type, which makes the reads after the base call
            // throw.
            ServerCaptureModel.CheckBoxCaptureControl checkBoxCaptureControl = coreModelObject as ServerCaptureModel.CheckBoxCaptureControl;
            base.ConvertFromCoreModel(coreModelObject);

            this.FieldName = checkBoxCaptureControl.FieldName;
            // Reads ReadOnly through the server CheckBoxControl type so the base class's member is
            // used and not one hidden on the capture type.
            this.ReadOnly = ((ServerModel.CheckBoxControl)checkBoxCaptureControl).ReadOnly;
            this.RuntimeField = checkBoxCaptureControl.RuntimeField;
            this.FieldDefinition = checkBoxCaptureControl.FieldDefinition;
            this.ShowMiniViewer = checkBoxCaptureControl.ShowMiniViewer;
            this.MiniViewerHeight = checkBoxCaptureControl.MiniViewerHeight;
            this.MiniViewerWidth = checkBoxCaptureControl.MiniViewerWidth;
            this.MiniViewerPosition = (short)checkBoxCaptureControl.MiniViewerPosition;
            this.GeneralFormType = (short)checkBoxCaptureControl.GeneralFormType;
        }

        /// <summary>
        /// Prepares the control events.
        /// </summary>
        public override void CreateEvents()
        {
            // Base events first, then a state-changed event and a component-created event, each
            // with an empty action list.
            base.CreateEvents();

            FormEvent formEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)ServerEnum.FormEventType.ControlStateChanged
            };

            FormEvent componentCreatedEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)ServerEnum.FormEventType.ComponentCreated
            };

            this.FormControlEvents.Add(formEvent);
            this.FormControlEvents.Add(componentCreatedEvent);
        }
    }
}
