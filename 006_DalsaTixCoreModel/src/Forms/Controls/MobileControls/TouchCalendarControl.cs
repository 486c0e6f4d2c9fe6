using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a calendar control in a touch form.
    /// </summary>
    [DataContract(Name = "TouchCalendarControl")]
    public class TouchCalendarControl : CalendarControl
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the TouchCalendarControl class.
        /// </summary>
        public TouchCalendarControl()
            : base()
        {
            // Both constructors give the calendar a new font, a touch label and a default value.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchCalendarControl class.
        /// </summary>
        /// <param name="formIdentity">The design-mode identity of the form.</param>
        public TouchCalendarControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            // The identity constructor also calls Initialize, so its label is a TouchLabelControl
            // and not a base label.
            Initialize();
        }
        #endregion
        
        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // No touch events are added here, so the calendar keeps exactly the base set.
            base.CreateEvents();
        }
        #endregion

        #region Private Methods

        private void Initialize()
        {
            Font = new FontInfo();
            // A touch label is used so the calendar's caption is serialized as a touch control.
            Label = new TouchLabelControl();
            DefaultValue = new CalendarDefaultValue();
        }

        /// <summary>
        /// Called when the component is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This sets defaults before members are read. Serialized values overwrite them, and
            // absent members keep them.
            Initialize();
        }
        #endregion
    }
}
