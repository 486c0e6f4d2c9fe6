using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents ProcessIdentity of a process before import changed in import..
    /// </summary>
    [DataContract]
    public class ProcessImportOldAndNewId
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessImportOldAndNewId"/> class.
        /// </summary>
        public ProcessImportOldAndNewId()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets Id of a process before import.
        /// </summary>
        [DataMember]
        public int OldId { get; set; }

        /// <summary>
        /// Gets or sets Guid of a process after import changed.
        /// </summary>
        [DataMember]
        public string NewGuid { get; set; }

        /// <summary>
        /// Initializes ProcessImportOldAndNewId data member.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// This method will be called when this instance is deserialized.
        /// </summary>
        /// <param name="context">StreamingContext object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Called before members are read because the serializer bypasses constructors.
            // Initialize sets nothing, so an omitted OldId reads as 0 and an omitted NewGuid as
            // null.
            Initialize();
        }
    }
}
