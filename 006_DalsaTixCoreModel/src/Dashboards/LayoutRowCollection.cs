using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    /// <summary>
    /// Collection of LayoutRow
    /// </summary>
    [CollectionDataContract]
    public class LayoutRowCollection : BaseCollection<LayoutRow>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutRowCollection"/> class.
        /// </summary>
        public LayoutRowCollection()
        {

        }
    }
}
