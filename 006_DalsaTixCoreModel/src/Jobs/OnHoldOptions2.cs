/*
 * Serializable options for putting a job on hold. They hold the hold type, an activation date and
 * time, an activation period in weeks, days and hours, the reason for the hold, and whether all
 * associated jobs are held too.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class OnHoldOptions2
    {
        [DataMember]
        public HoldType HoldType { get; set; }

        [DataMember]
        public CustomDateTime ActivationDateTime { get; set; }

        [DataMember]
        public short ActivationPeriodWeeks { get; set; }

        [DataMember]
        public short ActivationPeriodDays { get; set; }

        [DataMember]
        public short ActivationPeriodHours { get; set; }

        [DataMember]
        public string ReasonForHold { get; set; }

        [DataMember]
        public bool PlaceOnHoldAllAssociatedJobs { get; set; }
    }
}
