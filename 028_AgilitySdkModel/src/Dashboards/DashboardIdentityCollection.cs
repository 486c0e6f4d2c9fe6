using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
	/// <summary>
	/// Encapsulates a collection of dashboard identities.
	/// </summary>
	[CollectionDataContract(Name = "DashboardIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DashboardIdentityCollection : BaseCollection<DashboardIdentity, DalsaTix.Core.Model.Dashboards.DashboardRefEntity>
    {
    }
}
