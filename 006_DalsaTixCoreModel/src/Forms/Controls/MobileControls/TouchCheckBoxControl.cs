using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a check box control in a touch form.
    /// </summary>
    [DataContract(Name = "TouchCheckBoxControl")]
    public class TouchCheckBoxControl : CheckBoxControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchCheckBoxControl class.
        /// </summary>
        public TouchCheckBoxControl()
            : base()
        {
            // This sets the touch label and font, the same values the identity constructor sets
            // inline.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchCheckBoxControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchCheckBoxControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            // These assignments duplicate Initialize. If either list changes, keep the two in
            // step.
            Label = new TouchLabelControl();
            Font = new FontInfo();
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // The check box adds no events of its own beyond the base set.
            base.CreateEvents();
        }
        #endregion

        #region Private Methods

        private void Initialize()
        {
            Label = new TouchLabelControl();
            Font = new FontInfo();
        }

        /// <summary>
        /// Called when the component is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, so a stored label or font replaces these
            // defaults.
            Initialize();
        }
        #endregion
    }
}
