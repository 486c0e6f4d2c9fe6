using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Lookups
{
    /// <summary>
    /// Lookup Item entity.
    /// </summary>
    [DataContract]
    public class LookupItem
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember]
        public LookupIdentity Identity
        {
            // May be null for items built without an identity; nothing in this class enforces one.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DisplayMember.
        /// </summary>
        [DataMember]
        public object DisplayMember
        {
            // Typed as object, so any value put here must be a type the data contract serializer
            // knows, or serialization fails.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ValueMember.
        /// </summary>
        [DataMember]
        public object ValueMember
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the IsInputPrompt.
        /// </summary>
        [DataMember]
        public bool IsInputPrompt
        {
            // Only flags the item; nothing here stops several items in one list from being marked
            // as the prompt or as the default.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the IsDefaultValue.
        /// </summary>
        [DataMember]
        public bool IsDefaultValue
        {
            get;
            set;
        }
    }
}
