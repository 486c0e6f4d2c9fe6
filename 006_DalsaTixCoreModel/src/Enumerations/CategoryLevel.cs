using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Category Level where the category is stored in the tree
    /// </summary>
    [DataContract]
    public enum CategoryLevel
    {
        /// <summary>
        /// Only at root level
        /// </summary>
        [EnumMember]
        Root,
        /// <summary>
        /// Child only
        /// </summary>
        [EnumMember]
        Child,
        /// <summary>
        /// Both at root and child
        /// </summary>
        [EnumMember]
        All,
        [EnumMember]
        ParentAndChildren,
    }
}
