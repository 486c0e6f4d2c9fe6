using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a chart control in a touch form.
    /// </summary>
    [DataContract(Name = "TouchChartControl")]
    public class TouchChartControl : ChartControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchChartControl class.
        /// </summary>
        public TouchChartControl() : base()
        {
            // The parameterless constructor sets the touch chart control type. The identity
            // constructor sets it too.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchChartControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchChartControl(FormIdentity formIdentity) : base(formIdentity)
        {
            Initialize();
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // This replaces any events made earlier, so a chart has exactly one Tap event and none
            // from the base class.
            FormControlEvents = new FormEventCollection();
            FormEvent evt = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.Tap
            };
            FormControlEvents.Add(evt);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the control's initialization logic
        /// </summary>
        private void Initialize()
        {
            // The type is set here so that the constructor and the deserialization hook give the
            // same value.
            ControlType = Enumerations.FormControlType.TouchChartControl;
        }

        /// <summary>
        /// Called when the control is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer runs no constructor, so this is where a deserialized
            // chart gets its control type. It runs before members are read, so a serialized value
            // for the type still wins.
            Initialize();
        }

        #endregion
    }
}
