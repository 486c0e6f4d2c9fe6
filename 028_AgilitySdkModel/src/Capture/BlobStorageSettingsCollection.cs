using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// The BlobStorageSettingsCollection provides an object representation that is a collection of BlobStorageSettings objects.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [CollectionDataContract(Name = "BlobStorageSettingsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BlobStorageSettingsCollection : BaseCollection<BlobStorageSettings, DalsaTix.Core.Model.Capture.BlobStorageSettings>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BlobStorageSettingsCollection()
        {
        }
    }
}
