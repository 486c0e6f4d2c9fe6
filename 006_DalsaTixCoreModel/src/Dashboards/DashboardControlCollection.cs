/*
 * CollectionDataContract list of DashboardControlEntity items, rebuilt through the parameterless
 * constructor when deserialized.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [CollectionDataContract]
    public class DashboardControlCollection : BaseCollection<DashboardControlEntity>
    {
        public DashboardControlCollection() : base() { }
    }
}
