/*
 * Lists distribution channels, with None through OutputManagement numbered 0 to 6 by position.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum CCMDistributionType
    {
        [EnumMember]
        None,

        [EnumMember]
        Email,

        [EnumMember]
        Print,

        [EnumMember]
        Portal,

        [EnumMember]
        Archive,

        [EnumMember]
        SignDoc,

        [EnumMember]
        OutputManagement,
        /// <summary>
        /// The explicit numbers 7 to 9 continue that count, so every member has a distinct value.
        /// </summary>
        [EnumMember]
        Immediate = 7,
        [EnumMember]
        CustomerCommunicationManagement = 8,
        [EnumMember]
        IndividualDistributionOnly = 9,
    }
}
