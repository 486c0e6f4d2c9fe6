using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Wrapper around a collection of DocumentFields2s
    /// </summary>
    [CollectionDataContract(
        Name = "DocumentFields2Collection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentFields2Collection : BaseCollection<DocumentFields2, DalsaTix.Core.Model.Capture.DocumentFields2>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentFields2Collection()
        {
        }
    }
}
