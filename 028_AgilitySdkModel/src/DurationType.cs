using System.Runtime.Serialization;

namespace Agility.Sdk.Model
{
    /// <summary>
    /// An enum containing the duration types
    /// </summary>
    [DataContract]
    public enum DurationType
    {
        /// <summary>
        /// Time
        /// </summary>
        [EnumMember]
        Time = 0,

        /// <summary>
        /// Variable
        /// </summary>
        [EnumMember]
        Variable = 1,

        /// <summary>
        /// Milestone
        /// </summary>
        [EnumMember]
        Milestone = 2
    }
}
