using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
	/// <summary>
	/// Encapsulates a collection of dashboard table data columns.
	/// </summary>
	[CollectionDataContract(Name = "DashboardTableDataColumnCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DashboardTableDataColumnCollection : BaseCollection<DashboardTableDataColumn, DalsaTix.Core.Model.Dashboards.DashboardTableDataColumn>
	{
	}
}
