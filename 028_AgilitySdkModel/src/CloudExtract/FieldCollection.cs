/*
 * A serializable list of Field items with no members of its own, relying on BaseCollection for
 * Field-to-core conversion.
 */
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CloudExtract
{
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  [CollectionDataContract(
    Name = "FieldCollection",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class FieldCollection
    : BaseCollection<Field, DalsaTix.Core.Model.CloudExtract.Field>
  {
  }
}
