/*
 * Gives the history retention period for one worker task type, as a data contract.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    #endregion

    [DataContract]
    public class WorkerTaskHistorySettings
    {
        #region Constructors

        public WorkerTaskHistorySettings()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public WorkerTaskType TaskType { get; set; }

        /// <summary>
        /// Int64 seconds with no range check here, so zero or negative values are accepted by this
        /// class.
        /// </summary>
        [DataMember]
        public Int64 RetentionPeriodInSeconds { get; set; }

        private void Initialize()
        {
        }

        #endregion
    }
}
