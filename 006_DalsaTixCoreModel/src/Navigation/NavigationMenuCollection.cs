using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    [CollectionDataContract]
    public class NavigationMenuCollection : BaseCollection<NavigationMenu>
    {
    }
}
