using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;


namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a drop-down list control in a touch form.
    /// </summary>
    [DataContract(Name = "TouchDropDownListControl")]
    public class TouchDropDownListControl : DropDownListControl
    {
     

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchDropDownListControl class.
        /// </summary>
        public TouchDropDownListControl()
            : base()
        {
            // Only the parameterless constructor calls the empty Initialize.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchDropDownListControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchDropDownListControl(FormIdentity formIdentity)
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
            // This keeps the base drop-down events unchanged, with no touch events added.
            base.CreateEvents();  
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
            // Deserialization skips constructors, so this keeps the two creation paths aligned.
            Initialize();
        }
        #endregion
    }
}
