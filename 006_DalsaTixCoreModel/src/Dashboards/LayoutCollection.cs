/*
 * Serializable list of Layout items, which DashboardEntity holds as its Layouts.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System.Runtime.Serialization;

    [System.Runtime.Serialization.CollectionDataContract]
    public class LayoutCollection : BaseCollection<Layout>
    {
        public LayoutCollection()
        {
        }
    }
}
