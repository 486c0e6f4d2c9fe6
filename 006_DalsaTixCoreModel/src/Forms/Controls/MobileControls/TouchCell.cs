using System.Runtime.Serialization;

using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Forms.Controls;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a cell for a touch form.
    /// </summary>
    [DataContract]
    public class TouchCell : Cell
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TouchCell class.
        /// </summary>
        public TouchCell()
            : base()
        {
            // A new touch cell spans the full width: 100 means 100 percent.
            PercentageWidth = 100;
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            // On deserialization the cell first gets a new id, an empty control list and Visible =
            // true. Stored values then overwrite them, and a member absent from the data keeps the
            // default.
            Id = BinaryConverter.GenerateGuid();
            CellControls = new FormControlCollection();
            Visible = true;
        }

        /// <summary>
        /// Called when the component is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
