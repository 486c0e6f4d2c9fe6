/*
 * Serializable list of DashboardControl items; storage and conversion to and from core
 * DashboardControlEntity lists come from BaseCollection.
 */
namespace Agility.Sdk.Model.Dashboards
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="DashboardControlCollection")]
    public class DashboardControlCollection : BaseCollection<DashboardControl, DalsaTix.Core.Model.Dashboards.DashboardControlEntity>
    {
    }
}
