using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms.Events;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents an canvas in a touch form.
    /// </summary>
    [DataContract]
    public class TouchCanvasControl: CanvasControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchCanvasControl class.
        /// </summary>
        public TouchCanvasControl()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the TouchCanvasControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchCanvasControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
        }

        #endregion//Constructors

        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // The base events are created first, which also sets up the collection the touch
            // events are added to.
            base.CreateEvents();

            var touchStartEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.TouchStart
            };

            var touchEndEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.TouchEnd
            };

            var touchCancelEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.TouchCancel
            };

            var touchLeaveEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.TouchLeave
            };

            var touchMoveEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.TouchMove
            };

            // After the base events, the touch events are added in the order start, end, cancel,
            // leave, move. Code that looks events up by position depends on this order.
            FormControlEvents.Add(touchStartEvent);
            FormControlEvents.Add(touchEndEvent);
            FormControlEvents.Add(touchCancelEvent);
            FormControlEvents.Add(touchLeaveEvent);
            FormControlEvents.Add(touchMoveEvent);
        }

        #endregion
    }
}
