using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a file upload control in a touch form.
    /// </summary>
    [DataContract(Name = "TouchFileUploadControl")]
    public class TouchFileUploadControl : FileUploadControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchFileUploadControl class.
        /// </summary>
        public TouchFileUploadControl() : base()
        {
            // Both constructors give the upload a touch label and a touch button, so its parts
            // serialize as touch controls.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchFileUploadControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchFileUploadControl(FormIdentity formIdentity) : base(formIdentity)
        {
            // This repeats Initialize inline. Keep both in step.
            Label = new TouchLabelControl();
            Button = new TouchButtonControl();

        }

        #endregion 

        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // This replaces the base events, so only the four events below exist.
            FormControlEvents = new FormEventCollection();
            // Upload complete is added first, followed by touch start, move and end.
            FormEvent postbackEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.UploadComplete
            };

            FormEvent touchStartEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.TouchStart
            };

            FormEvent touchMoveEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.TouchMove
            };

            FormEvent touchEndEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.TouchEnd
            };

            // Position matters: the upload event is at index 0 and the touch events follow.
            FormControlEvents.Add(postbackEvent);
            FormControlEvents.Add(touchStartEvent);
            FormControlEvents.Add(touchMoveEvent);
            FormControlEvents.Add(touchEndEvent);
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            Label = new TouchLabelControl();
            Button = new TouchButtonControl();
        }

        /// <summary>
        /// Called when the component is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This sets the default label and button before members are read. Stored values
            // replace them.
            Initialize();
        }

        #endregion
    }
}
