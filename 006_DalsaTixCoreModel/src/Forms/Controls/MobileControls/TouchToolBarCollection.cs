using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a collection of TouchToolBarControls.
    /// </summary>
    [CollectionDataContract]
    public class TouchToolBarCollection : BaseCollection<TouchToolBar>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchToolBarCollection class.
        /// </summary>
        public TouchToolBarCollection()
            : base()
        {
        }

        #endregion
    }
}
