/*
 * CollectionDataContract list of DashboardRefEntity items, rebuilt through the parameterless
 * constructor on deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [CollectionDataContract]
    public class DashboardRefEntityCollection : BaseCollection<DashboardRefEntity>
    {
        public DashboardRefEntityCollection() : base() { }
    }
}
