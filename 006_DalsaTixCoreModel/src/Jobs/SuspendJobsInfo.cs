/*
 * Holds a collection of job identities with a single shared job note and suspend reason, all as
 * serializable data members.
 */
namespace DalsaTix.Core.Model.Jobs {
    #region Namepsaces

    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class SuspendJobsInfo {
        public SuspendJobsInfo() {
            Initialize();
        }

        [DataMember]
        public JobIdentityCollection JobIdentityCollection { get; set; }

        [DataMember]
        public JobNote JobNote { get; set; }

        [DataMember]
        public string SuspendReason { get; set; }

        /// <summary>
        /// Only the constructor calls this, so a deserialized instance gets no default collection
        /// or note when the payload omits them.
        /// </summary>
        private void Initialize() {
            JobIdentityCollection = new JobIdentityCollection();
            JobNote = new JobNote();
        }
    }
}
