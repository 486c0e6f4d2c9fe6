/*
 * Serializable list of FilterConfig items as a collection data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [CollectionDataContract]
    public class FilterConfigCollection : BaseCollection<FilterConfig>
    {
        public FilterConfigCollection()
        {
        }
    }
}
