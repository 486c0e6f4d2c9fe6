/*
 * Typed collection of processed-document entries, pairing each SDK item with its core model
 * counterpart for conversion under a named collection contract.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Export;

namespace Agility.Sdk.Model.Capture.Export
{
    [CollectionDataContract(Name = "DocumentProcessedCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentProcessedCollection : BaseCollection<DocumentProcessed, DalsaTix.Core.Model.Capture.Export.DocumentProcessed>
    {

    }
}
