/*
 * Holds the data contract for one activity's labelled values, with a capture flag and a live
 * status, plus a collection type for sending several such entries together.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class ActivityDataValues
    {
        public ActivityDataValues()
        {
        }
        [DataMember]
        public bool IsCaptureActivity { get; set; }
        /// <summary>
        /// The constructor leaves this unset, so it stays null until it is assigned.
        /// </summary>
        [DataMember]
        public DataValueCollection Values { get; set; }
        [DataMember]
        public LiveActivityStatus Status { get; set; }
    }
    public class ActivityDataValuesCollection : BaseCollection<ActivityDataValues>
    {
        public ActivityDataValuesCollection() { }
    }
}
