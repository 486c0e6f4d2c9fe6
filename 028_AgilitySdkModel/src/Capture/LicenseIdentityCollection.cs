using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>The LicenseIdentityCollection provides an object representation that is a collection of LicenseIdentity objects.</para>
    /// <para>LicenseIdentity objects can be used to identify licenses.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [CollectionDataContract(Name = "LicenseIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseIdentityCollection : BaseCollection<LicenseIdentity, DalsaTix.Core.Model.Capture.Projects.LicenseIdentity>
    {
    }
}
