/*
 * Pairs a resource identity with a logon state type. Initialize creates an empty ResourceIdentity,
 * so ResourceId is non-null after construction or deserialization.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Users
{
    [DataContract]
    public class SessionDetails
    {
        public SessionDetails()
        {
            Initialize();
        }
        /// <summary>
        /// Neither property carries DataMember, so a data contract serializer neither writes nor
        /// reads them. After deserialization, ResourceId holds the instance from Initialize.
        /// </summary>
        public ResourceIdentity ResourceId { get; set; }
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Logon", Justification = "This is required")]
        public LogonStateType LogonStateType { get; set; }

        private void Initialize()
        {
            this.ResourceId = new ResourceIdentity();
        }
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
