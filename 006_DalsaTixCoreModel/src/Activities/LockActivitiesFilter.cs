/*
 * Carries the criteria for a request to lock activities, with defaults applied both on
 * construction and before deserialization so members absent from a payload keep them.
 */
using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class LockActivitiesFilter
    {
        public LockActivitiesFilter()
        {
            Initialize();
        }

        [DataMember]
        public int MaxNumberOfActivities { get; set; }

        [DataMember]
        public short ActivityType { get; set; }

        [DataMember]
        public LockActivitiesOrder Order { get; set; }

        [DataMember]
        public short PoolId { get; set; }

        /// <summary>
        /// Not touched by Initialize, so it stays null unless set or supplied in the payload.
        /// </summary>
        [DataMember]
        public short? ExcludedPoolId { get; set; }

        [DataMember]
        public string PoolName { get; set; }

        [DataMember]
        public int MaxTenantActiveAutoActivities { get; set; }

        private void Initialize()
        {
            // Unless set otherwise, a request covers up to 50 activities in ActivityPriorityDueDate
            // order.
            MaxNumberOfActivities = 50;
            ActivityType = 0;
            Order = LockActivitiesOrder.ActivityPriorityDueDate;
            PoolId = -2;
            PoolName = string.Empty;
            MaxTenantActiveAutoActivities = 0;
        }

        /// <summary>
        /// Runs Initialize because the serializer skips the constructor; without it, omitted
        /// members would be zero or null instead of the defaults above.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
