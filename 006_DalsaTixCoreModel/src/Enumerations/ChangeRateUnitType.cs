using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the time unit of a change rate
    /// </summary>
    [DataContract]
    public enum ChangeRateUnitType
    {
        /// <summary>
        /// Days
        /// </summary>
        [EnumMember]
        Days,
        /// <summary>
        /// Hours
        /// </summary>
        [EnumMember]
        Hours,
        /// <summary>
        /// Minutes
        /// </summary>
        [EnumMember]
        Minutes,
        /// <summary>
        /// Seconds
        /// </summary>
        [EnumMember]
        Seconds,
    }
}
