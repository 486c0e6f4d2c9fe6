using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Events;
using ServerEnum = DalsaTix.Core.Model.Enumerations;
using ServerModel = DalsaTix.Core.Model.Forms.Controls;
using ServerCaptureModel = DalsaTix.Core.Model.Forms.Controls.CaptureControls;

namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// DordalixTextFieldControl
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DordalixTextFieldControl")]
    public class DordalixTextFieldControl : TextBoxControl
    {
        /// <summary>
        /// Field Name
        /// </summary>
        private string fieldName;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DordalixTextFieldControl"/> class.
        /// </summary>
        public DordalixTextFieldControl()
        {
            // Both constructors fix the control type so the server sees a DORDALIX string field.
            this.ControlType = (short)ServerEnum.FormControlType.FormControlDordalixStringField;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DordalixTextFieldControl"/> class.
        /// </summary>
        /// <param name="formIdentity">FormIdentity Object</param>
        public DordalixTextFieldControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            this.ControlType = (short)ServerEnum.FormControlType.FormControlDordalixStringField;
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
                // Notifies only on a real change of value.
                if (this.fieldName != value)
                {
                    this.fieldName = value;
                    this.OnPropertyChanged("FieldName");
                }
            }
        }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Server model object</returns>
        public override ServerModel.FormControl ConvertToCoreModel()
        {
            ServerCaptureModel.DordalixTextFieldControl dordalixTextFieldControl = new ServerCaptureModel.DordalixTextFieldControl(
                this.FormIdentity.ConvertToCoreModel());

            // The base conversion fills the text box properties on the same server object before
            // FieldName is set.
            dordalixTextFieldControl = (ServerCaptureModel.DordalixTextFieldControl)base.ConvertToCoreModel(dordalixTextFieldControl);

            dordalixTextFieldControl.FieldName = this.FieldName;
            return dordalixTextFieldControl;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">Server model object</param>
        public override void ConvertFromCoreModel(ServerModel.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Null for any other server type, which makes the FieldName read below throw.
            ServerCaptureModel.DordalixTextFieldControl dordalixTextFieldControl = coreModelObject as ServerCaptureModel.DordalixTextFieldControl;
            base.ConvertFromCoreModel(coreModelObject);

            this.FieldName = dordalixTextFieldControl.FieldName;
        }

        #endregion

        /// <summary>
        /// Create Events
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            // Adds the same field-changed event the DORDALIX combo box uses, with an empty action list.
            FormEvent valueChangedEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)ServerEnum.FormEventType.DordalixFieldChanged,
            };

            this.FormControlEvents.Add(valueChangedEvent);   
        }

        /// <summary>
        /// Maps the properties.
        /// </summary>
        /// <param name="previousControl">previous control.</param>
        public void MapProperties(FormControl previousControl)
        {
            // Carries FieldName over when a DORDALIX combo box is switched to a text field.
            ArgumentValidator.ValidateForNotNull("previousControl", previousControl);

            base.MapProperties(previousControl);

            // Exact type match, so subclasses of DordalixComboBoxControl are not mapped.
            if (previousControl.GetType() == typeof(DordalixComboBoxControl))
            {
                DordalixComboBoxControl comboControl = previousControl as DordalixComboBoxControl;
                this.FieldName = comboControl.FieldName;
            }

            // Rebuilds the events after mapping so the text field gets its field-changed event.
            this.CreateEvents();
        }
    }
}
