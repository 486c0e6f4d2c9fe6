using System.Runtime.Serialization;

namespace Agility.Sdk.Model
{
    /// <summary>
    /// An enum containing the states of a package item
    /// </summary>
    [DataContract]
    public enum PackageItemState
    {
        /// <summary>
        /// New
        /// </summary>
        [EnumMember]
        New = 0,

        /// <summary>
        /// Old
        /// </summary>
        [EnumMember]
        Old = 1,

        /// <summary>
        /// Same
        /// </summary>
        [EnumMember]
        Same = 2
    }
}
