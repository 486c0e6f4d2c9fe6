using System.Runtime.Serialization;

namespace Agility.Sdk.Model
{
    /// <summary>
    /// An enum containing the entity types
    /// </summary>
    [DataContract]
    public enum EntityType
    {
        /// <summary>
        /// Folder
        /// </summary>
        [EnumMember]
        Folder = 0,

        /// <summary>
        /// Document
        /// </summary>
        [EnumMember]
        Document = 1,

        /// <summary>
        /// Page
        /// </summary>
        [EnumMember]
        Page = 2,

        /// <summary>
        /// Image
        /// </summary>
        [EnumMember]
        Image = 3
    }
}
