/*
 * Records one tenant activity as a data contract, with job and node ids, times in seconds, five
 * nullable timestamps, machine, deployment and environment names, and three update flags. SetTime
 * is not nullable, so it reads DateTime.MinValue when unset, while the other timestamps stay null.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    [DataContract]
    public class TenantActivityHistory
    {
        [DataMember]
        public String JobId { get; set; }

        [DataMember]
        public Int16 EmbeddedProcessCount { get; set; }

        [DataMember]
        public Int16 NodeId { get; set; }

        [DataMember]
        public DateTime SetTime { get; set; }

        [DataMember]
        public String TenantCode { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public Int16 DesignTimeType { get; set; }

        [DataMember]
        public LiveActivityStatus ActivityStatus { get; set; }

        /// <summary>
        /// Locked and pending times are Double and can keep fractional seconds. TimeSpentInSeconds
        /// below is an Int64 and holds whole seconds only.
        /// </summary>
        [DataMember]
        public Double TimeLockedInSeconds { get; set; }

        [DataMember]
        public Int64 TimeSpentInSeconds { get; set; }

        [DataMember]
        public Double TimePendingInSeconds { get; set; }

        [DataMember]
        public DateTime? PendingDateTime { get; set; }

        [DataMember]
        public DateTime? DueDateTime { get; set; }

        [DataMember]
        public DateTime? LockedDateTime { get; set; }

        [DataMember]
        public DateTime? TakenDateTime { get; set; }

        [DataMember]
        public DateTime? SuspendedDateTime { get; set; }

        [DataMember]
        public String MachineName { get; set; }

        /// <summary>
        /// This property has no DataMember attribute, so the data contract serializer skips it and
        /// the receiving side sees null.
        /// </summary>
        public String DeploymentName { get; set; }

        [DataMember]
        public String EnvironmentName { get; set; }

        [DataMember]
        public Boolean UpdateTimeSpentInSeconds { get; set; }

        [DataMember]
        public Boolean UpdateTimePendingInSeconds { get; set; }

        [DataMember]
        public Boolean UpdateTimeLockedInSeconds { get; set; }
    }
}
