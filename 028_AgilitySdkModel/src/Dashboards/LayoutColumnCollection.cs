using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// The SDK LayoutColumnCollection class
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutColumnCollection : BaseCollection<LayoutColumn,DalsaTix.Core.Model.Dashboards.LayoutColumn>
    {
    }

}
