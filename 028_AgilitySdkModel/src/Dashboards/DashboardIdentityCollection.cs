using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
	/// <summary>
	/// Encapsulates a collection of dashboard identities.
	/// </summary>
	[CollectionDataContract(Name = ModelConstants.DashboardIdentityCollection, Namespace = ModelConstants.SdkNamespace)]
	public class DashboardIdentityCollection : BaseCollection<DashboardIdentity, Server.Core.Model.Dashboards.DashboardRefEntity>
    {
    }
}
