namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms.Events;
    using ServerEnum = DalsaTix.Core.Model.Enumerations;
    using ServerModel = DalsaTix.Core.Model.Forms.Controls;
    using ServerCaptureModel = DalsaTix.Core.Model.Forms.Controls.CaptureControls;

    /// <summary>
    /// DordalixComboBoxControl
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DordalixComboBoxControl")]
    public class DordalixComboBoxControl : DropDownListControl
    {
        /// <summary>
        /// FieldName
        /// </summary>
        private string fieldName;

        /// <summary>
        /// Behavior
        /// </summary>
        private short behaviour;

        /// <summary>
        /// Initializes a new instance of the <see cref="DordalixComboBoxControl"/> class.
        /// </summary>
        public DordalixComboBoxControl()
        {
            // Both constructors fix the control type, so a combo is always reported to the server
            // as a DORDALIX combo box.
            this.ControlType = (short)ServerEnum.FormControlType.FormControlDordalixCombobox;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DordalixComboBoxControl"/> class.
        /// </summary>
        /// <param name="formIdentity">FormIdentity Object</param>
        public DordalixComboBoxControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            this.ControlType = (short)ServerEnum.FormControlType.FormControlDordalixCombobox;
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
                // Raises a change notice only when the value actually changes, so assigning the
                // same name is silent.
                if (this.fieldName != value)
                {
                    this.fieldName = value;
                    this.OnPropertyChanged("FieldName");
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
                // Same guard as FieldName: no notification on an unchanged value.
                if (this.behaviour != value)
                {
                    this.behaviour = value;
                    this.OnPropertyChanged("Behaviour");
                }
            }
        }

        /// <summary>
        /// Maps the properties.
        /// </summary>
        /// <param name="previousControl">previous control.</param>
        public void MapProperties(FormControl previousControl)
        {
            // Copies state from the control this one replaces, for example when a field control is
            // switched from text to combo.
            ArgumentValidator.ValidateForNotNull("previousControl", previousControl);

            base.MapProperties(previousControl);

            // An exact type match: a subclass of DordalixTextFieldControl does not carry its FieldName
            // across.
            if (previousControl.GetType() == typeof(DordalixTextFieldControl))
            {
                DordalixTextFieldControl dordalixTextControl = previousControl as DordalixTextFieldControl;
                this.FieldName = dordalixTextControl.FieldName;
            }

            // Adds the DORDALIX field-changed event after the base mapping, so the control ends up with
            // its own event list.
            this.CreateEvents();
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Server model object</returns>
        public override ServerModel.FormControl ConvertToCoreModel()
        {
            ServerCaptureModel.DordalixComboBoxControl dordalixComboBoxControl = new ServerCaptureModel.DordalixComboBoxControl(
                this.FormIdentity.ConvertToCoreModel());

            // The base conversion fills the drop-down properties on the same server object before
            // the DORDALIX fields are added.
            dordalixComboBoxControl = (ServerCaptureModel.DordalixComboBoxControl)base.ConvertToCoreModel(dordalixComboBoxControl);

            dordalixComboBoxControl.FieldName = this.FieldName;
            // Behaviour is cast to the server enum without a range check.
            dordalixComboBoxControl.Behaviour = (ServerEnum.Behaviour)this.Behaviour;

            return dordalixComboBoxControl;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">Server model object</param>
        public override void ConvertFromCoreModel(ServerModel.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A server object of another type gives null, and the reads after the base call then
            // throw.
            ServerCaptureModel.DordalixComboBoxControl dordalixComboBoxControl = coreModelObject as ServerCaptureModel.DordalixComboBoxControl;
            base.ConvertFromCoreModel(coreModelObject);

            this.FieldName = dordalixComboBoxControl.FieldName;
            this.Behaviour = (short)dordalixComboBoxControl.Behaviour;   
        }

        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            // Adds one field-changed event with an empty action list on top of whatever the base
            // class creates.
            FormEvent valueChangedEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)ServerEnum.FormEventType.DordalixFieldChanged,
            };

            this.FormControlEvents.Add(valueChangedEvent);        
        }
    }
}
