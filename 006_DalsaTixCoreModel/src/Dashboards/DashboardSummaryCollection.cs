/*
 * Serializable list of DashboardSummaryEntity items, marked as a collection data contract.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    [System.Runtime.Serialization.CollectionDataContract]
    public class DashboardSummaryCollection : BaseCollection<DashboardSummaryEntity>
    {
        public DashboardSummaryCollection()
        {
        }
    }
}
