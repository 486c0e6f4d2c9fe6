using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// LayoutTemplateRowCollection.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutTemplateRowCollection : BaseCollection<LayoutTemplateRow,DalsaTix.Core.Model.Dashboards.LayoutTemplateRow>
    {
    }
}
