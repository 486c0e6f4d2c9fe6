/*
 * Kinds of list item change, 0 to 2. Add, Delete and Update are aliases of ItemAdded, ItemDeleted
 * and ItemUpdated, so Enum.Parse gives the same value for either name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SharepointChangeType
    {
        [EnumMember]
        ItemAdded = 0,
        [EnumMember]
        ItemDeleted = 1,
        [EnumMember]
        ItemUpdated = 2,
        [EnumMember]
        Add = ItemAdded,
        [EnumMember]
        Delete = ItemDeleted,
        [EnumMember]
        Update = ItemUpdated,
    }
}
