using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Package collection class.
    /// </summary>
    /// <typeparam name="PackageDeployment">Package deployment collection.</typeparam>
    [CollectionDataContract(Name = "PackageDeploymentIdentityCollection",
                               ItemName = "PackageDeploymentIdentitiesEntry",
                               Namespace = StringConstants.SchemaNamespace)]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1620:GenericTypeParameterDocumentationMustMatchTypeParameters", Justification = "Reviewed.")]
    public class PackageDeploymentIdentityCollection : BaseCollection<PackageDeploymentIdentity>
    {
        // This class defines the collection of package deployment identity objects.
    }
}
