using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Encapsulates a collection of dashboard columns.
    /// </summary>
    [CollectionDataContract(Name = "DashboardColumnCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardColumnCollection : BaseCollection<DashboardColumn, DalsaTix.Core.Model.Dashboards.DashboardColumn>
    {
    }
}
