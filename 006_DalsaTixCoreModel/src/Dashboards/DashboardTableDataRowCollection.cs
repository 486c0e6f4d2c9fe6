/*
 * CollectionDataContract list of DashboardTableDataRow items, recreated through the parameterless
 * constructor on deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [CollectionDataContract]
    public class DashboardTableDataRowCollection : BaseCollection<DashboardTableDataRow>
    {
        public DashboardTableDataRowCollection() : base() { }
    }
}
