/*
 * Collection data contract holding RuntimeDocument entries, paired through its BaseCollection type
 * arguments with the core RuntimeDocument model.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
  [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class RuntimeDocumentCollection : BaseCollection<RuntimeDocument, DalsaTix.Core.Model.Capture.RuntimeDocument>
  {
    public RuntimeDocumentCollection()
      : base()
    { }
  }
}
