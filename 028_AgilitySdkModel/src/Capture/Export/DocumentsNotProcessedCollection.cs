/*
 * Typed collection of not-processed document entries, converted item by item to the core model
 * collection of the same items under its own contract name.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Export;
namespace Agility.Sdk.Model.Capture.Export
{
    [CollectionDataContract(Name = "DocumentsNotProcessedCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentsNotProcessedCollection : BaseCollection<DocumentsNotProcessed, DalsaTix.Core.Model.Capture.Export.DocumentsNotProcessed>
    {

    }
}
