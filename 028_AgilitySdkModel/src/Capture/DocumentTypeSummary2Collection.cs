/*
 * Typed collection of DocumentTypeSummary2 items that BaseCollection pairs with the core
 * DocumentTypeSummary2, serialized under the DocumentTypeSummary2Collection contract name.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using CoreInterface = DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    [CollectionDataContract(Name = "DocumentTypeSummary2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeSummary2Collection : BaseCollection<DocumentTypeSummary2, DalsaTix.Core.Model.Capture.DocumentTypeSummary2>
    {
        public DocumentTypeSummary2Collection()
        {
        }
    }
}
