using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// The unique identity of a Locked Item
    /// </summary>
    [DataContract]
    public class LockedItemIdentity
    {
        /// <summary>
        /// LockedItemIdentity constructor
        /// </summary>
        public LockedItemIdentity()
        {
            // Initialize sets nothing, so ItemId starts null and ItemType starts 0.
            Initialize();
        }

        /// <summary>
        /// Id of the locked item
        /// </summary>
        [DataMember]
        public String ItemId { get; set; }

        /// <summary>
        /// Type of the locked item
        /// </summary>
        [DataMember]
        public Int16 ItemType { get; set; }

        /// <summary>
        /// ToString method
        /// </summary>
        /// <returns>Text description of the locked item identity</returns>
        public override String ToString()
        {
            // The invariant culture fixes the number format. For example, ItemId "A1" with
            // ItemType 2 gives "ItemId:A1, ItemType:2", and a null ItemId prints as empty text.
            return String.Format(CultureInfo.InvariantCulture, "ItemId:{0}, ItemType:{1}", ItemId, ItemType);
        }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the locked item identity
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, because the serializer does not call the
            // constructor.
            Initialize();
        }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
        }
    }
}
