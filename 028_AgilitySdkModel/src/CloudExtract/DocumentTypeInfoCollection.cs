using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CloudExtract
{
  /// <summary>
  /// The document types that cloud extraction offers.
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  [CollectionDataContract(
    Name = "DocumentTypeInfoCollection",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class DocumentTypeInfoCollection
    : BaseCollection<DocumentTypeInfo, DalsaTix.Core.Model.CloudExtract.DocumentTypeInfo>
  {
  }
}
