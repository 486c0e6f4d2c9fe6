using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
	/// <summary>
	/// Encapsulates a collection of dashboard table data columns.
	/// </summary>
	[CollectionDataContract(Name = ModelConstants.DashboardTableDataColumnCollection, Namespace = ModelConstants.SdkNamespace)]
	public class DashboardTableDataColumnCollection : BaseCollection<DashboardTableDataColumn, Server.Core.Model.Dashboards.DashboardTableDataColumn>
	{
	}
}
