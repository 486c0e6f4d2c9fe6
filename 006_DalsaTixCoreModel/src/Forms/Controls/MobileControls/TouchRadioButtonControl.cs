using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a single radio button control in a touch form.
    /// </summary>
    [DataContract]
    public class TouchRadioButtonControl : RadioButtonControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchRadioButtonControl class.
        /// </summary>
        public TouchRadioButtonControl()
            : base()
        {
            // Initialize is empty, so this class adds no state beyond the base radio button.
            Initialize();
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
            // The serializer runs no constructor, so this hook stands in for the call the
            // constructor makes.
            Initialize();
        }

        #endregion
    }
}
