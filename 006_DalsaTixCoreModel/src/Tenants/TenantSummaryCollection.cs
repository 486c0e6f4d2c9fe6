using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [CollectionDataContract]
    public class TenantSummaryCollection : BaseCollection<TenantSummary>
    {
        /// <summary>
        /// Adds a tenant summary unless the collection already holds one for the same tenant id.
        /// </summary>
        public void AddUnique(TenantSummary tenantSummary)
        {
            if (Find(x => x.Identity != null && tenantSummary.Identity != null && x.Identity.Id == tenantSummary.Identity.Id) == null)
            {
                this.Add(tenantSummary);
            }
        }
    }
}
