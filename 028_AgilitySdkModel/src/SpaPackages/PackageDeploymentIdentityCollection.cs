/*
 * Serializable collection of PackageDeploymentIdentity items; all its behaviour comes from
 * BaseCollection, typed with the SDK and core identity types.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces;
using DalsaTix.Core.Model.SpaPackages;

namespace Agility.Sdk.Model.SpaPackages
{
    [CollectionDataContract(Name = "PackageDeploymentIdentityCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageDeploymentIdentityCollection : BaseCollection<PackageDeploymentIdentity, DalsaTix.Core.Model.SpaPackages.PackageDeploymentIdentity>
    {
    }
}
