using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a row in a touch table.
    /// </summary>

    [DataContract]
    public class TouchRow : Row
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TouchRow class.
        /// </summary>
        public TouchRow()
            : base()
        {
        }

        #endregion//Constructors
    }
}
