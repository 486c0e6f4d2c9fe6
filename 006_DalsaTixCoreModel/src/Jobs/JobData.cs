/*
 * Holds a job's current and previous status, its process and parent process identities, live
 * activity status, and archive and analytics settings. Every public property is a DataMember, so
 * it travels through DataContract serialization. The class has no logic of its own.
 */
#region Using Directives

using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Users;
#endregion

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// JobData class is a data class to represent Job object data. It will hold seasll the informaiton of a job
    /// </summary>
    [DataContract]
    public class JobData
    {

        #region Public Properties

        /// <summary>
        /// Stored as a short rather than a bool, so nothing here limits which values it takes.
        /// </summary>
        [DataMember]
        public short ArchiveFinishedJob { get; set; }

        [DataMember]
        public JobStatus JobStatus { get; set; }

        [DataMember]
        public JobStatus JobPreviousStatus { get; set; }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public ProcessIdentity ParentProcessIdentity { get; set; }

        [DataMember]
        public LiveActivityStatus ActivityStatus { get; set; }

        /// <summary>
        /// Defaults to false unless set.
        /// </summary>
        [DataMember]
        public bool IncludeInAnalytics { get; set; }
        #endregion
    }
}
