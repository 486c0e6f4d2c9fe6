using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the collection of DeploymentServerIdentity objects.
    /// </summary>
    [CollectionDataContract(Name = "DeploymentServerIdentityCollection",
                             ItemName = "DeploymentServerIdentitiesEntry",
                             Namespace = StringConstants.SchemaNamespace)]
    public class DeploymentServerIdentityCollection : BaseCollection<DeploymentServerIdentity>
    {
        // This class defines the collection of deployment server identity objects.
    }
}
