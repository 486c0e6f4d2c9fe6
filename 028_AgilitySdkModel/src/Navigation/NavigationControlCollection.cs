namespace Agility.Sdk.Model.Navigation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Navigation.NavigationControlCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "NavigationControlCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NavigationControlCollection : BaseCollection<Agility.Sdk.Model.Navigation.NavigationControlIdentity, DalsaTix.Core.Model.Navigation.NavigationControlIdentity>
    {
    }
}
