using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    [CollectionDataContract]
    public class NavigationMenuIdentityCollection : BaseCollection<NavigationMenuIdentity>
    {
    }
}
