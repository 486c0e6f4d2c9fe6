using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Widgets
{
    /// <summary>
    /// desktop widget collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DesktopWidgetCollection : BaseCollection<DesktopWidget, DalsaTix.Core.Model.Widgets.DesktopWidget>
    {
    }
}
