using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Package collection class.
    /// </summary>
    /// <typeparam name="PackageDeployment">Package deployment collection.</typeparam>
    [CollectionDataContract(Name = "PackageDeploymentCollection",
                               ItemName = "PackageDeploymentsEntry",
                               Namespace = StringConstants.SchemaNamespace)]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1620:GenericTypeParameterDocumentationMustMatchTypeParameters", Justification = "Reviewed.")]
    public class PackageDeploymentCollection : BaseCollection<PackageDeployment>
    {
        // This class defines the collection of package deployment objects.
    }
}
