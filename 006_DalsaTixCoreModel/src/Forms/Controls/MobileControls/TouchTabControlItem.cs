using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// The explicit contract name keeps the serialized name fixed even if the class is moved to
    /// another namespace.
    /// </summary>
    [DataContract(Name = "TouchTabControlItem")]
    public class TouchTabControlItem : TabControlItem
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchTabControlItem class.
        /// </summary>
        public TouchTabControlItem()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the TouchTabControlItem class.
        /// </summary>
        /// <param name="text">The display text that will appear on the tab control item.</param>
        public TouchTabControlItem(string text)
            : base(text)
        {
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Called when the component is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Initialize comes from the base tab item. It gives deserialized items the base
            // defaults, since no constructor runs.
            Initialize();
        }



        #endregion
    }
}
