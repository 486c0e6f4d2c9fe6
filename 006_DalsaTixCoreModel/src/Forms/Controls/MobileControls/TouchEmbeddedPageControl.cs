using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents an embedded page control in a touch form.
    /// </summary>
    [DataContract(Name = "TouchEmbeddedPageControl")]
    public class TouchEmbeddedPageControl : EmbeddedPageControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchEmbeddedPageControl class.
        /// </summary>
        public TouchEmbeddedPageControl() : base()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchEmbeddedPageControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchEmbeddedPageControl(FormIdentity formIdentity) : base(formIdentity)
        {
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // The base events come first, then touch start, move and end are appended in that
            // order.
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

            // This order is start, move, end. Code that reads events by position relies on it.
            FormControlEvents.Add(touchStartEvent);
            FormControlEvents.Add(touchMoveEvent);
            FormControlEvents.Add(touchEndEvent);
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
        }

        /// <summary>
        /// Called when the component is deserialized.
        /// </summary>
        /// <param name="context">The context for this event.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Initialize is empty, so deserialization adds nothing beyond the base.
            Initialize();
        }

        #endregion
    }
}
