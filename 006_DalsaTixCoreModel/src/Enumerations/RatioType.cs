using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the type of ratio.
    /// </summary>
    [DataContract]
    public enum RatioType
    {
        /// <summary>
        /// Represents sampling ratio
        /// </summary>
        [EnumMember]
        SamplingRatio = 0,

        /// <summary>
        /// Represents checking round 
        /// </summary>
        [EnumMember]
        CheckingRatio = 1,

        /// <summary>
        /// Represents timeline task completion ratio
        /// </summary>
        [EnumMember]
        TaskCompletionRatio = 2,
        [EnumMember]
        QualityChecking = CheckingRatio,
    }
}
