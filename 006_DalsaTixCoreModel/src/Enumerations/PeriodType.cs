using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The period type. NOTE: the ENUM ORDER is depended upon, so we cannot change it!
    /// </summary>
    [DataContract]
    public enum PeriodType
    {
        /// <summary>
        /// Days period type.
        /// </summary>
        [EnumMember]
        Days,

        /// <summary>
        /// Hours period type.
        /// </summary>
        [EnumMember]
        Hours,

        /// <summary>
        /// Minutes period type.
        /// </summary>
        [EnumMember]
        Minutes,

        /// <summary>
        /// Seconds period type.
        /// </summary>
        [EnumMember]
        Seconds,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Time = 8,
    }
}
