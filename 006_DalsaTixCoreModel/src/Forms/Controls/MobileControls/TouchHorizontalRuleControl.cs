using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a horizontal rule control for a touch form.
    /// </summary>
    [DataContract(Name = "TouchHorizontalRuleControl")]
    public class TouchHorizontalRuleControl : HorizontalRuleControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchHorizontalRuleControl class.
        /// </summary>
        public TouchHorizontalRuleControl() : base()
        {
            // Only the parameterless constructor calls the empty Initialize.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchHorizontalRuleControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchHorizontalRuleControl(FormIdentity formIdentity) : base(formIdentity)
        {
        }

        #endregion
        
        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // The base events come first, then touch start, move and end are appended.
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

            // The order is start, move, end, after whatever the base created.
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
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Deserialization runs no constructor, so the hook keeps the paths alike.
            Initialize();
        }
        #endregion
    }
}
