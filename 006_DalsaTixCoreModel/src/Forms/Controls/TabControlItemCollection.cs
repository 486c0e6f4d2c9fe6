using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// A collection that stores TabControlItem objects.
    /// </summary>
    [CollectionDataContract]
    public class TabControlItemCollection : BaseCollection<TabControlItem>
    {
        /// <summary>
        /// Initializes a new instance of TabControlItemCollection.
        /// </summary>
        public TabControlItemCollection()
            : base()
        {

        }
    }
}
