using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Widgets
{
    /// <summary>
    /// DesktopInfo collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DesktopInfoCollection : BaseCollection<DesktopInfo, DalsaTix.Core.Model.Widgets.DesktopInfo>
    {

    }

}
