using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// A collection of license information.
    /// </summary>
    [CollectionDataContract]
    public class LicenseInfoCollection : BaseCollection<LicenseInfo> { }
}
