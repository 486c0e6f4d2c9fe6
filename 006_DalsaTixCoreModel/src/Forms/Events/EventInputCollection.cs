/*
 * Data-contract collection of EventInput items, adding no members to BaseCollection.
 */
using protobuf = global::ProtoBuf;
using ProtoBuf;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events {
  [CollectionDataContract]
  public class EventInputCollection : BaseCollection<EventInput> {
  }

}
