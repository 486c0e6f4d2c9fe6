/*
 * Serializable list of DashboardRefEntity identities, marked as a collection data contract for
 * list-style serialization.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System.Runtime.Serialization;

    [System.Runtime.Serialization.CollectionDataContract]
    public class DashboardIdentityCollection : BaseCollection<DashboardRefEntity>
    {
        public DashboardIdentityCollection()
        {
        }
    }
}
