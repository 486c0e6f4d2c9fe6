/*
 * Gathers the identity, linked process, due date, active flag, category, modification date and
 * locking resource of one job schedule into a data contract. Nothing is set up by Initialize, so
 * after construction or deserialization each member keeps its type default until it is assigned or
 * read from the payload.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.JobSchedulers
{
    [DataContract]
    public class JobScheduleSummary
    {
        #region Constructors

        public JobScheduleSummary()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public JobScheduleIdentity Identity { get; set; }

        [DataMember]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Like LastModifiedDate, this is a non-nullable DateTime, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        [DataMember]
        public DateTime NextDueDate { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
        }

        /// <summary>
        /// This runs before members are read because the serializer skips the constructor; it is
        /// kept in step with the constructor even though Initialize is empty.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
