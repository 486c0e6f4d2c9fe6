/*
 * A data-contract list of control identities for navigation menus.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    [CollectionDataContract]
    public class NavigationControlCollection : BaseCollection<NavigationControlIdentity>
    {
    }
}
