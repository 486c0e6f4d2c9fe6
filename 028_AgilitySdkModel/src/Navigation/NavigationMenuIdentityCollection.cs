namespace Agility.Sdk.Model.Navigation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Navigation.NavigationMenuIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "NavigationMenuIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NavigationMenuIdentityCollection : BaseCollection<Agility.Sdk.Model.Navigation.NavigationMenuIdentity, DalsaTix.Core.Model.Navigation.NavigationMenuIdentity>
    {
    }
}
