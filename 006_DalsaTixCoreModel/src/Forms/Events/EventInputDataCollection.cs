/*
 * Collection of EventInputData items; SetTimeoutTime stamps one timeout on every item currently
 * held, so items added afterwards keep their own value.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events {
  [CollectionDataContract]
  public class EventInputDataCollection : BaseCollection<EventInputData> {

    public void SetTimeoutTime(DateTime timeoutTime) {
      foreach (EventInputData item in this) {
        item.SyncProcessingTimeoutTime = timeoutTime;
      }
    }
  }
}
