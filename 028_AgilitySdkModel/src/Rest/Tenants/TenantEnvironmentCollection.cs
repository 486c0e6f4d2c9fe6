/*
 * Serializable collection of REST TenantEnvironment items, tied to the core TenantEnvironment type
 * through BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest.Tenants
{
	[CollectionDataContract(Name = "TenantEnvironmentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TenantEnvironmentCollection : BaseCollection<TenantEnvironment, DalsaTix.Core.Model.Tenants.TenantEnvironment>
	{
	}
}
