using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a collection of StoreItems.
    /// </summary>
    [CollectionDataContract]
    public class StoreItemCollection : BaseCollection<StoreItem>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the StoreItemCollection class.
        /// </summary>
        public StoreItemCollection()
            : base()
        {
        }

        #endregion
    }
}
