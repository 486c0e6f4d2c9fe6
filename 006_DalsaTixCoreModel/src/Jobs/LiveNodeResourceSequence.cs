using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Stores details related to the assignment sequence for a live-node resource.
    /// </summary>
    [DataContract]
    public class LiveNodeResourceSequence
    {
        /// <summary>
        /// Constructs a LiveNodeResourceSequence.
        /// </summary>
        public LiveNodeResourceSequence()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the value of the resource identity.
        /// </summary>
        [DataMember]
        public ResourceIdentity Identity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of the job activity identity.
        /// </summary>
        [DataMember]
        public JobActivityIdentity JobActivityIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the order of assignment.
        /// </summary>
        [DataMember]
        public short ResourceOrder
        {
            get;
            set;
        }

        private void Initialize()
        {
            // ResourceOrder is left at its default of 0, so a new instance reports order 0 until
            // it is assigned.
            Identity = new ResourceIdentity();
            JobActivityIdentity = new JobActivityIdentity();
        }

        /// <inheritdoc />
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips the constructor, so this ensures both identities are non-null
            // before members are read. ResourceOrder is not reset and is 0 if absent from the
            // payload.
            Initialize();
        }
    }
}
