using System.Runtime.Serialization;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a label control on a touch form.
    /// </summary>
    [DataContract]
    public class TouchLabelControl : LabelControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TouchLabelControl class.
        /// </summary>
        public TouchLabelControl()
            : base()
        {
            // This sets the font and fixes the type as TouchLabel.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchLabelControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchLabelControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            // This sets the font and fixes the type as TouchLabel.
            Initialize();
        }

        #endregion//Constructors

        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // The base label events come first, then touch start, move and end.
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
            Font = new FontInfo();
            // A touch label must report the TouchLabel type. This is set on both construction and
            // deserialization.
            ControlType = FormControlType.TouchLabel;
        }

        /// <summary>
        /// Called when the control is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, so a stored font or type wins over these
            // defaults.
            Initialize();
        }
        #endregion
    }
}
