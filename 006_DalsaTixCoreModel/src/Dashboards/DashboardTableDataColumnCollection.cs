/*
 * CollectionDataContract list of DashboardTableDataColumn items; the parameterless constructor
 * lets deserialization recreate the collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [CollectionDataContract]
    public class DashboardTableDataColumnCollection : BaseCollection<DashboardTableDataColumn>
    {
        public DashboardTableDataColumnCollection() : base() { }
    }
}
