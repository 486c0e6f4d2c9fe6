using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


namespace Agility.Sdk.Model.Tenants
{
	/// <summary>
	/// A tenant summary collection.
	/// </summary>
	[CollectionDataContract(Name = "TenantSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Tenant", Justification = "valid term for us")]
	public class TenantSummaryCollection : BaseCollection<TenantSummary, DalsaTix.Core.Model.Tenants.TenantSummary>
	{ }
}
