using Agility.Common.Validation;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    /// <summary>
    ///  Tenant collection class.
    /// </summary>
    [CollectionDataContract(Name = "TenantCollection",
                               ItemName = "TenantsEntry",
                               Namespace = StringConstants.SchemaNamespace)]
    public class TenantCollection : BaseCollection<Tenant>
    {
        /// <summary>
        /// Adds unique tenant to collection.
        /// </summary>
        /// <param name="tenant">Tenant to be added.</param>
        public void AddUnique(Tenant tenant)
        {
            var existingTenant = this.Find(
                delegate(Tenant x) { return x.Identity.Id == tenant.Identity.Id; });
            if (existingTenant == null)
            {
                this.Add(tenant);
            }
        }

        /// <summary>
        /// Adds unique tenant collection to the collection.
        /// </summary>
        /// <param name="tenantCollection">Tenant collection to be added.</param>
        public void AddUniqueRange(IEnumerable<Tenant> tenantCollection)
        {
            ArgumentValidator.ValidateForNotNull("tenantCollection", tenantCollection);

            foreach (var item in tenantCollection)
            {
                this.AddUnique(item);
            }
        }
    }
}
