using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the collection of DeploymentServer objects.
    /// </summary>
    [CollectionDataContract(Name = "DeploymentServerCollection",
                             ItemName = "DeploymentServersEntry",
                             Namespace = StringConstants.SchemaNamespace)]
    public class DeploymentServerCollection : BaseCollection<DeploymentServer>
    {
        // This class defines the collection of deployment server objects.
    }
}
