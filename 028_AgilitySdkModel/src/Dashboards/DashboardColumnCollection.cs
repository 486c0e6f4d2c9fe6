using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Encapsulates a collection of dashboard columns.
    /// </summary>
    [CollectionDataContract(Name = ModelConstants.DashboardColumnCollection, Namespace = ModelConstants.SdkNamespace)]
    public class DashboardColumnCollection : BaseCollection<DashboardColumn, Server.Core.Model.Dashboards.DashboardColumn>
    {
    }
}
