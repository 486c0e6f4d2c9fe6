/*
 * Collection data contract holding LockedItem entries, paired through its BaseCollection type
 * arguments with the core LockedItem model.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
  [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class LockedItemCollection : BaseCollection<LockedItem, DalsaTix.Core.Model.Capture.LockedItem>
  {
    public LockedItemCollection()
      : base()
    { }
  }
}
