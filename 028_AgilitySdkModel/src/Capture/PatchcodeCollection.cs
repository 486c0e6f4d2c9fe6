using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// The PatchcodeCollection provides an object representation that is a collection of Agility.Sdk.Model.Capture.Patchcode objects.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [CollectionDataContract(Name = "PatchcodeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PatchcodeCollection : BaseCollection<Patchcode, DalsaTix.Core.Model.Capture.Patchcode>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public PatchcodeCollection()
        {
        }
    }
}
