/*
 * Data-contract collection of EventOutputData items, adding no members to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events {
  [CollectionDataContract]
  public class EventOutputDataCollection : BaseCollection<EventOutputData> {
  }
}
