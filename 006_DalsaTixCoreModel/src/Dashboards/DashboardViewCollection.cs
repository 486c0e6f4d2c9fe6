/*
 * Serializable list of DashboardViewEntity items, marked as a collection data contract for list
 * serialization.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using DalsaTix.Core.Model.Resources;

    [System.Runtime.Serialization.CollectionDataContract]
    public class DashboardViewCollection : BaseCollection<DashboardViewEntity>
    {
        public DashboardViewCollection()
        {
        }
    }
}
