/*
 * Serializable pair of activity counts, active and saved, sent as a data contract; the empty
 * constructor leaves both at zero, the other sets both.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities {
  [DataContract]
  public class ActivityCount {
    public ActivityCount() {
    }

    public ActivityCount(int activeActivityCount, int savedActivityCount) {
      ActiveActivityCount = activeActivityCount;
      SavedActivityCount = savedActivityCount;
    }

    [DataMember]
    public int ActiveActivityCount { get; set; }

    [DataMember]
    public int SavedActivityCount { get; set; }
  }
}
