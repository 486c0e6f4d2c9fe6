/*
 * Carries a worker resource, the identities of its associated groups and its subordinates as one
 * object returned to the client. Both constructors leave all three properties non-null, and the
 * deserialization hook re-runs the default setup so a deserialized instance starts from the same
 * empty state.
 */
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Client
{
    /// <summary>
    /// Worker Resource returned to the client
    /// </summary>
    public class ClientWorkerResource
    {
        public ClientWorkerResource()
        {
            Initialize();
        }

        public ClientWorkerResource(ResourceIdentity resourceIdentity)
        {
            // A null identity throws here, before any property is set.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            WorkerResource = new WorkerResource(resourceIdentity);
            AssociatedGroups = new ResourceIdentityCollection();
            Subordinates = new SubordinateCollection();
        }

        [DataMember]
        public WorkerResource WorkerResource { get; set; }

        [DataMember]
        public ResourceIdentityCollection AssociatedGroups { get; set; }

        [DataMember]
        public SubordinateCollection Subordinates { get; set; }

        private void Initialize()
        {
            WorkerResource = new WorkerResource();
            AssociatedGroups = new ResourceIdentityCollection();
            Subordinates = new SubordinateCollection();
        }

        /// <summary>
        /// Runs before members are read during deserialization, so collections absent from the data
        /// stay empty instead of null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
