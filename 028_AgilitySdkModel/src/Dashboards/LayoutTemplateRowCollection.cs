using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// LayoutTemplateRowCollection.
    /// </summary>
    [CollectionDataContract(Namespace = Constants.SdkNamespace)]
    public class LayoutTemplateRowCollection : BaseCollection<LayoutTemplateRow,DalsaTix.Core.Model.Dashboards.LayoutTemplateRow>
    {
    }
}
