namespace Agility.Sdk.Model.SpaPackages
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.SpaPackageVersionCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "SpaPackageVersionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageVersionCollection : BaseCollection<Agility.Sdk.Model.SpaPackages.SpaPackageVersion, DalsaTix.Core.Model.SpaPackages.SpaPackageVersion>
    {
    }
}
