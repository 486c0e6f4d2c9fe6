/*
 * Device text field control for capture forms, which adds a field name to a text box and registers
 * a field-validate event after the events that the base creates.
 */
namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;

    [DataContract]
    public class DordalixTextFieldControl : TextBoxControl
    {
        public DordalixTextFieldControl()
        {
            this.Initialize();
            this.ControlType = FormControlType.DeviceTextField;
        }

        /// <summary>
        /// The control type is set after the base constructor runs, so it wins over any type the
        /// base assigned.
        /// </summary>
        public DordalixTextFieldControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            this.ControlType = FormControlType.DeviceTextField;
        }

        [DataMember]
        public string FieldName { get; set; }

        public override void CreateEvents()
        {
            base.CreateEvents();

            // Each call adds one more FieldValidate event, starting with no actions, after the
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
