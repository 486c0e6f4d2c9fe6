/*
 * Holds the settings of a trans server service profile: identity, pool name, processing and
 * reserved slot counts, activity order, reset timings, feature flags and per-tenant auto activity
 * limits. The constructor sets nothing, so Identity is null and all numbers start at zero.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class TransServerServiceProfile
    {
        #region Constructors

        public TransServerServiceProfile()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public ServiceProfileIdentity Identity { get; set; }

        [DataMember]
        public string PoolName { get; set; }

        [DataMember]
        public Int32 MaxProcessingSlotsNumber { get; set; }

        /// <summary>
        /// Int16, so the order value must fit from -32768 to 32767.
        /// </summary>
        [DataMember]
        public Int16 TransformationServerActivityOrder { get; set; }

        [DataMember]
        public Int32 ReservedSlotsNumber { get; set; }

        [DataMember]
        public Int32 TakenActivitiesResetTimeoutInMinutes { get; set; }

        [DataMember]
        public Int32 ResetActivitiesIntervalMinutes { get; set; }

        [DataMember]
        public Boolean OnlineLearningExecutionEnabled { get; set; }

        [DataMember]
        public Boolean EnableSynchronousCalls { get; set; }

        /// <summary>
        /// IsRequired = false lets a payload omit this member and its back-off partner; no
        /// constructor or hook runs during deserialization, so an omitted value reads as 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Int32 MaxTenantActiveAutoActivities { get; set; }

        [DataMember(IsRequired = false)]
        public Int32 MaxTenantActiveAutoActivitiesBackOffInSecs { get; set; }

        private void Initialize()
        {
        }

        #endregion
    }
}
