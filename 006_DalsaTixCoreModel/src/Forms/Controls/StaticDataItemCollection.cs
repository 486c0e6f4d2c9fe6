using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// A collection that stores StaticDataItem objects
    ///</summary>
    [CollectionDataContract]
    public class StaticDataItemCollection : BaseCollection<StaticDataItem>
    {
        /// <summary>
        /// Initializes a new instance of StaticDataItemCollection
        /// </summary>
        public StaticDataItemCollection()
            : base()
        {

        }
    }
}
