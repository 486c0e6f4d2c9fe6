using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Widgets
{
    /// <summary>
    /// widget info collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WidgetInfoCollection : BaseCollection<WidgetInfo, DalsaTix.Core.Model.Widgets.WidgetInfo>
    {
    }
}
