using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutTemplateCollection class.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutTemplateCollection : BaseCollection<LayoutTemplate, DalsaTix.Core.Model.Dashboards.LayoutTemplate>
    {
    }
}
