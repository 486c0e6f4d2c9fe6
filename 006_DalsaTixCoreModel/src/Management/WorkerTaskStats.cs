/*
 * Holds aggregate figures for worker tasks: a count plus maximum, minimum and average duration and
 * pending time, each as a TimePeriod. The constructor gives every TimePeriod its own new object,
 * so all six are non-null on a new instance.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class WorkerTaskStats
    {
        #region Constructors

        public WorkerTaskStats()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public Int64 Count { get; set; }

        [DataMember]
        public TimePeriod MaxDuration { get; set; }

        [DataMember]
        public TimePeriod MinDuration { get; set; }

        [DataMember]
        public TimePeriod AverageDuration { get; set; }

        [DataMember]
        public TimePeriod MinPendingTime { get; set; }

        [DataMember]
        public TimePeriod MaxPendingTime { get; set; }

        [DataMember]
        public TimePeriod AveragePendingTime { get; set; }

        #endregion

        #region Methods and Properties

        /// <summary>
        /// Runs from the constructor only; with no OnDeserializing hook, a deserialized instance
        /// holds whatever TimePeriod values the payload carries, and any it omits stay null.
        /// </summary>
        private void Initialize()
        {
            MaxDuration = new TimePeriod();
            MinDuration = new TimePeriod();
            AverageDuration = new TimePeriod();

            MaxPendingTime = new TimePeriod();
            MinPendingTime = new TimePeriod();
            AveragePendingTime = new TimePeriod();
        }

        #endregion
    }
}
