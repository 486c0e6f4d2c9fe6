using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutCollection Class
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutCollection : BaseCollection<Layout,DalsaTix.Core.Model.Dashboards.Layout>
    {
    }
}
