/*
 * Holds four short sampling and checking values for a process, plus that process's identity, as a
 * data contract. Initialize sets all four values to 0 and creates an empty ProcessIdentity, and it
 * runs both from the constructor and before deserialization. Because of this, members missing from
 * serialized data keep those defaults, and ProcessIdentity is not left null.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Stores details related to sampling and checking for a process.
    /// </summary>
    [DataContract]
    public class JobSamplingAndChecking
    {
        /// <summary>
        /// Constructs a JobSamplingAndChecking.
        /// </summary>
        public JobSamplingAndChecking()
        {
            Initialize();
        }

        [DataMember]
        public short AssessedForSampling
        {
            get;
            set;
        }

        [DataMember]
        public short AssessedForChecking
        {
            get;
            set;
        }

        [DataMember]
        public short SelectedForSampling
        {
            get;
            set;
        }

        [DataMember]
        public short SelectedForChecking
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of the process identity.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gives ProcessIdentity a fresh instance, so readers see an object and not null unless a
        /// caller or the payload later assigns null.
        /// </summary>
        private void Initialize()
        {
            AssessedForSampling = 0;
            AssessedForChecking = 0;
            SelectedForChecking = 0;
            SelectedForSampling = 0;
            ProcessIdentity = new ProcessIdentity();
        }

        /// <inheritdoc />
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Needed because the data contract serializer does not run the constructor; without
            // it, ProcessIdentity would be null when absent from the data.
            Initialize();
        }
    }
}
