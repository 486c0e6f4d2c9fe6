/*
 * Holds one job identity, a job note and a suspend reason string as serializable data members.
 */
namespace DalsaTix.Core.Model.Jobs {
    #region Namepsaces

    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class SuspendJobInfo {

        public SuspendJobInfo() {
            Initialize();
        }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        [DataMember]
        public JobNote JobNote { get; set; }

        [DataMember]
        public string SuspendReason { get; set; }

        /// <summary>
        /// Only the constructor calls this; with no deserializing hook, members missing from a
        /// payload stay null.
        /// </summary>
        private void Initialize() {
            JobIdentity = new JobIdentity();
            JobNote = new JobNote();
        }
    }
}
