using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutTemplateColumnCollection class.
    /// </summary>
    [CollectionDataContract(Namespace = Constants.SdkNamespace)]
    public class LayoutTemplateColumnCollection : BaseCollection<LayoutTemplateColumn, DalsaTix.Core.Model.Dashboards.LayoutTemplateColumn>
    {
    }
}
