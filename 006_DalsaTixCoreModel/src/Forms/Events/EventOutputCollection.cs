/*
 * Data-contract collection of EventOutput items, adding no members to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events {
  [CollectionDataContract]
  public class EventOutputCollection : BaseCollection<EventOutput> {
  }

}
