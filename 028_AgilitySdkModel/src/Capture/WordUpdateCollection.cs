/*
 * Declares the serializable collection of WordUpdate items, tied to the core-model type through
 * BaseCollection.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  [CollectionDataContract(Name = "WordUpdateCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class WordUpdateCollection : BaseCollection<WordUpdate, DalsaTix.Core.Model.Capture.WordUpdate>
  {
    public WordUpdateCollection()
      : base()
    {
    }
  }
}
