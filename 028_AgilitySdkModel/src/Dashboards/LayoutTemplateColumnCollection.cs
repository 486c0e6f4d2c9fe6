using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutTemplateColumnCollection class.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutTemplateColumnCollection : BaseCollection<LayoutTemplateColumn, DalsaTix.Core.Model.Dashboards.LayoutTemplateColumn>
    {
    }
}
