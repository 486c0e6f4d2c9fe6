using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a button control in a touch form.
    /// </summary>
    [DataContract(Name = "TouchButtonControl")]
    public class TouchButtonControl : ButtonControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchButtonControl class.
        /// </summary>
        public TouchButtonControl() : base()
        {
            // Only the parameterless constructor calls Initialize, which is empty at present.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchButtonControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchButtonControl(FormIdentity formIdentity) : base(formIdentity)
        {
        }

        #endregion

        /// <summary>
        /// Where the button sits in its toolbar.
        /// </summary>
        [DataMember]
        public ControlAlign ControlAlignment { get; set; }

        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // This replaces any existing events, so a touch button has only a Tap event and none
            // of the base button events.
            FormControlEvents = new FormEventCollection();
            FormEvent tapEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.Tap
            };
            FormControlEvents.Add(tapEvent);
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
        }

        /// <summary>
        /// Called when the component is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This mirrors the constructor for deserialization, where no constructor runs.
            Initialize();
        }

        #endregion
    }
}
