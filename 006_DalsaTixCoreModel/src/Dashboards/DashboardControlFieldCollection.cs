/*
 * CollectionDataContract list of DashboardControlField items, recreated through the parameterless
 * constructor on deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [CollectionDataContract]
    public class DashboardControlFieldCollection : BaseCollection<DashboardControlField>
    {
        public DashboardControlFieldCollection() : base() { }
    }
}
