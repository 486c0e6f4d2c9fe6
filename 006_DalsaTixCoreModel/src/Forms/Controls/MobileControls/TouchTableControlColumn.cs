using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a column in a mobile table control.
    /// </summary>
    [DataContract]
    public class TouchTableControlColumn : TableControlColumn
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchTableControlColumn class.
        /// </summary>
        public TouchTableControlColumn()
            : base()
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
            // This calls the base class Initialize, because this class declares none of its own.
            // Deserialized columns get the same defaults as constructed ones.
            Initialize();
        }

        #endregion
    }
}
