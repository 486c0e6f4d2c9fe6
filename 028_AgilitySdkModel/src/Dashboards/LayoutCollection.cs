using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutCollection Class
    /// </summary>
    [CollectionDataContract(Namespace = Constants.SdkNamespace)]
    public class LayoutCollection : BaseCollection<Layout,DalsaTix.Core.Model.Dashboards.Layout>
    {
    }
}
