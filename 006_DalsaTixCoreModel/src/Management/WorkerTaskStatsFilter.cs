/*
 * Selects worker tasks by type, status and machine name, and marks with a set of flags which
 * statistics to produce, as a data contract. Nothing is set by the constructor, so every flag
 * starts false and MachineName starts null.
 */
namespace DalsaTix.Core.Model.Management
{
    #region "Using Directives"

    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class WorkerTaskStatsFilter
    {
        #region Constructors

        public WorkerTaskStatsFilter()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public WorkerTaskType TaskType { get; set; }

        [DataMember]
        public WorkerTaskStatus Status { get; set; }

        /// <summary>
        /// A plain string that starts null; this class sets no default or format.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// Each Get flag matches by name one member of WorkerTaskStats; a new filter has all of
        /// them false until a caller sets the ones it wants.
        /// </summary>
        [DataMember]
        public bool GetCount { get; set; }

        [DataMember]
        public bool GetMaxDuration { get; set; }

        [DataMember]
        public bool GetMinDuration { get; set; }

        [DataMember]
        public bool GetAverageDuration { get; set; }

        [DataMember]
        public bool GetMaxPendingTime { get; set; }

        [DataMember]
        public bool GetMinPendingTime { get; set; }

        [DataMember]
        public bool GetAveragePendingTime { get; set; }

        #endregion

        #region Methods and Properties

        private void Initialize()
        {
        }

        #endregion
    }
}
