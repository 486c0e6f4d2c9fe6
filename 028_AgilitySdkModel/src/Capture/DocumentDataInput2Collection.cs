using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Wrapper around a collection of DocumentDataInput2
    /// </summary>
    [CollectionDataContract(
        Name = "DocumentDataInput2Collection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentDataInput2Collection : BaseCollection<DocumentDataInput2, DalsaTix.Core.Model.Capture.DocumentDataInput>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentDataInput2Collection()
        {
        }
    }
}
