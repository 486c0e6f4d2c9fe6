namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides simple productivity use
    /// </summary>
    [DataContract]
    public enum SimProductivityUse
    {
        /// <summary>
        /// Value representing simple productivity use page by page
        /// </summary>
        [EnumMember]
        Default,

        /// <summary>
        /// Value representing extracted fields
        /// </summary>
        [EnumMember]
        Existing,

        /// <summary>
        /// Value representing relative percentage
        /// </summary>
        [EnumMember]
        Relative,

        /// <summary>
        /// Value representing specific productivity
        /// </summary>
        [EnumMember]
        Specific,
        [EnumMember]
        UseBaseResourceValueWithPRF,
        [EnumMember]
        UseBaseResourceValueWithPRFandSimVal,
        [EnumMember]
        UseSimulationValueSpecified,
    }
}
