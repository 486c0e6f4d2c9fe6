/*
 * Pairs one job's identity with its job type as a serializable data contract. The identity starts
 * as a fresh JobIdentity both after construction and before deserialization, so it is non-null
 * unless a payload or caller sets it to null.
 */
namespace DalsaTix.Core.Model.Jobs {
    #region Namespaces

    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    #endregion

    [DataContract]
    public class JobIdentityAndType {

        private JobIdentity jobIdentity;
        private JobType jobType;

        public JobIdentityAndType() {
            Initialize();
        }

        [DataMember]
        public JobIdentity JobIdentity {
            get { return jobIdentity; }
            set { jobIdentity = value; }
        }

        [DataMember]
        public JobType JobType {
            get { return jobType; }
            set { jobType = value; }
        }

        private void Initialize() {
            jobIdentity = new JobIdentity();
        }

        #region Serialization

        /// <summary>
        /// The constructor does not run on deserialization, so this restores the default identity
        /// before members are read; jobType gets no explicit default.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context) {
            Initialize();
        }

        #endregion
    }
}
