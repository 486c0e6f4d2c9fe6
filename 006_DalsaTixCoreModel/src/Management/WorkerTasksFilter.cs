/*
 * Selects worker tasks by type, status and machine name, as a data contract with no defaults set.
 */
namespace DalsaTix.Core.Model.Management
{
    #region "Using Directives"

    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class WorkerTasksFilter
    {
        #region Constructors

        public WorkerTasksFilter()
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
        /// Starts null on a new filter, since nothing here assigns it.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }

        #endregion

        #region Methods and Properties

        private void Initialize()
        {
        }

        #endregion
    }
}
