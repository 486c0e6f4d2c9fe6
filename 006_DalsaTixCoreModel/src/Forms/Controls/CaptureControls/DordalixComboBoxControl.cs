/*
 * Device combo box control for capture forms, which adds a field name and a Behaviour to a
 * drop-down list and registers a field-validate event after the events that the base creates.
 */
namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;

    [DataContract]
    public class DordalixComboBoxControl : DropDownListControl
    {
        public DordalixComboBoxControl()
        {
            this.Initialize();
            this.ControlType = FormControlType.DeviceComboBox;
        }

        /// <summary>
        /// The control type is assigned after the base constructor runs, so it replaces any type
        /// the base set.
        /// </summary>
        public DordalixComboBoxControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            this.ControlType = FormControlType.DeviceComboBox;
        }

        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public Behaviour Behaviour { get; set; }

        public override void CreateEvents()
        {
            base.CreateEvents();

            // Each call appends one more FieldValidate event with an empty action list, after the
            // base events.
            var eventOnClick = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.FieldValidate
            };
            this.FormControlEvents.Add(eventOnClick);
        }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
