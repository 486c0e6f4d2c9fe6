/*
 * Serializable collection of PackageDeployment items; all its behaviour comes from BaseCollection,
 * typed with the SDK and core PackageDeployment types.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces;
using DalsaTix.Core.Model.SpaPackages;

namespace Agility.Sdk.Model.SpaPackages
{
    [CollectionDataContract(Name = "PackageDeploymentCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageDeploymentCollection : BaseCollection<PackageDeployment, DalsaTix.Core.Model.SpaPackages.PackageDeployment>
    {
    }
}
