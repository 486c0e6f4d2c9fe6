using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a image control on a touch form.
    /// </summary>
    [DataContract(Name = "TouchImageControl")]
    public class TouchImageControl : ImageControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchImageControl class.
        /// </summary>
        public TouchImageControl()
            : base()
        {
            // Initialize is empty. The identity constructor skips it with no effect.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchImageControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchImageControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
        }

        #endregion
      
        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // The base image events come first, then the three touch events are appended.
            base.CreateEvents();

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

            // The order is start, move, end.
            FormControlEvents.Add(touchStartEvent);
            FormControlEvents.Add(touchMoveEvent);
            FormControlEvents.Add(touchEndEvent);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the control's initialization logic
        /// </summary>
        private void Initialize()
        {
            
        }

        /// <summary>
        /// Called when the control is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This stands in for the constructor on deserialization.
            Initialize();
        }
        #endregion
    }
}
