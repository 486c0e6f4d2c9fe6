/*
 * Reports one worker task by its identity and the times it was created, taken and completed, as a
 * data contract.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using DalsaTix.Core.Model.Server;
    using System;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class WorkerTaskDetails
    {
        #region Constructors

        public WorkerTaskDetails()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public WorkerTaskIdentity WorkerTaskIdentity { get; set; }

        /// <summary>
        /// Nullable, so a step that has not happened, such as a task not yet taken or completed, is
        /// null rather than DateTime.MinValue.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> CreatedDateTime { get; set; }

        [DataMember]
        public Nullable<DateTime> CompletedDateTime { get; set; }

        [DataMember]
        public Nullable<DateTime> TakenDateTime { get; set; }

        #endregion

        #region Methods and Properties

        private void Initialize()
        {
        }

        #endregion
    }
}
