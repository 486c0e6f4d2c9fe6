using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// A capture item that has been locked by a user
    /// </summary>
    [DataContract]
    public class LockedItem
    {
        /// <summary>
        /// LockedItem constructor
        /// </summary>
        public LockedItem()
        {
            // Initialize sets nothing. Identity, the strings and LockedAt stay null, and
            // TypeVersion and Status stay 0 until assigned.
            Initialize();
        }

        ///<summary>
        /// Unique identity of the LockedItem
        /// </summary>
        [DataMember]
        public LockedItemIdentity Identity { get; set; }

        /// <summary>
        /// Name of the Item type
        /// </summary>
        [DataMember]
        public string ItemTypeName { get; set; }

        /// <summary>
        /// Who has locked the item
        /// </summary>
        [DataMember]
        public string LockedBy { get; set; }

        /// <summary>
        /// The timestamp of when the item was locked
        /// </summary>
        [DataMember]
        public DateTime? LockedAt { get; set; }

        /// <summary>
        /// Gets or sets the name of the capture type (Batch Type, Batch Class, Document Type, or Document Class)
        /// </summary>
        [DataMember]
        public string TypeName { get; set; }

        /// <summary>
        /// Gets or sets the identity of the capture type (Batch Type, Batch Class, Document Type, or Document Class)
        /// </summary>
        [DataMember]
        public string TypeId { get; set; }

        /// <summary>
        /// Gets or sets the version of the capture type (Batch Type, Batch Class, Document Type, or Document Class)
        /// </summary>
        [DataMember]
        public double TypeVersion { get; set; }

        /// <summary>
        /// Gets or sets the status of the locked item
        /// </summary>
        [DataMember]
        public Int16 Status { get; set; }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the locked item
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips the constructor, so this is the one hook before members are
            // read. A member missing from the payload keeps its language default, such as null or
            // 0.
            Initialize();
        }

        /// <summary>
        /// Initializes the locked item
        /// </summary>
        private void Initialize()
        {
        }
    }
}
