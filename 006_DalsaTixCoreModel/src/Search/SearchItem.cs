/*
 * Data-contract entry describing a searchable item: its name, kind, lock status, the resource
 * holding the lock and a flag named IsBPOEnabled. Initialize is shared by the constructor and the
 * deserialization hook, and it assigns nothing.
 */
namespace DalsaTix.Core.Model.Search
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using Newtonsoft.Json;

    [DataContract]
    public class SearchItem
    {
        public SearchItem()
        {
            this.Initialize();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public SearchItemType ItemType { get; set; }

        [DataMember]
        public SearchLockedStatus LockedStatus { get; set; }

        /// <summary>
        /// Only meaningful alongside LockedStatus; nothing in this class ties the two together or
        /// clears it when the item is unlocked.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedByResource { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public Boolean IsBPOEnabled { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// Runs before member values are read, because deserialization bypasses the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
