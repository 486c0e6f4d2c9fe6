using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The versioning state of an item.
    /// </summary>
    [DataContract]
    public enum VersioningState
    {
        /// <summary>
        /// Versioning is disabled for this item.
        /// </summary>
       [EnumMember]
        None,

        /// <summary>
        /// This item is checked out so all changes to the item are treated as minor versions until the item is checked in. 
        /// The minor version is reset to zero when versions are created by being checked in.
        /// </summary>
        [EnumMember]
        CheckedOut,

        /// <summary>
        /// This is a minor version of the item. This is a draft of the item that is not visible to all users.
        /// </summary>
        [EnumMember]
        Minor,

        /// <summary>
        /// This is a major version of the item.This has been released and is visible to all users.
        /// </summary>
        [EnumMember]
        Major,
    }
}
