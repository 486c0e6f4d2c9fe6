/*
 * Serializable list of DashboardControlField items, used as DashboardControl.DisplayData; its
 * storage and core conversion come entirely from BaseCollection.
 */
namespace Agility.Sdk.Model.Dashboards
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model;
    using System.Runtime.Serialization;

    [CollectionDataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="DashboardControlFieldCollection")]
    public class DashboardControlFieldCollection : BaseCollection<DashboardControlField, DalsaTix.Core.Model.Dashboards.DashboardControlField>
    {
    }
}
