/*
 * Serializable list of DashboardResourcesEntity items, used as a dashboard's AccessRights.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    [System.Runtime.Serialization.CollectionDataContract]
    public class DashboardResourceCollection : BaseCollection<DashboardResourcesEntity>
    {
        public DashboardResourceCollection()
        {
        }
    }
}
