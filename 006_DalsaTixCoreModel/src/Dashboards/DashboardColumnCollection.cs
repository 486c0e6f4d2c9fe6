/*
 * CollectionDataContract list of DashboardColumn items; deserialization uses the parameterless
 * constructor to rebuild it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [CollectionDataContract]
    public class DashboardColumnCollection : BaseCollection<DashboardColumn>
    {
        public DashboardColumnCollection() : base() { }
    }
}
