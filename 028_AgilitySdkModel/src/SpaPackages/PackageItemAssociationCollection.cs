namespace Agility.Sdk.Model.SpaPackages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.PackageItemAssociationCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "PackageItemAssociationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageItemAssociationCollection : BaseCollection<Agility.Sdk.Model.SpaPackages.PackageItemAssociation, DalsaTix.Core.Model.SpaPackages.PackageItemAssociation>
    {
    }
}
