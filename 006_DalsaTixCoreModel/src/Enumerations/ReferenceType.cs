using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the type of the Reference.
    /// </summary>
    [DataContract]
    public enum ReferenceType
    {
        /// <summary>
        /// To specify if the reference is for CaseRef
        /// </summary>
        [EnumMember]
        CaseRef = 0,

        /// <summary>
        /// To specify if the reference is for CaseId
        /// </summary>
        [EnumMember]
        CaseId = 1,
        // Members the repositories (017, 037, 054) name.
        // The PROCESS_REFERENCE type numbers of ProcessReferenceType.DigitalAssistantRule and ReportingServer.
        [EnumMember]
        DigitalAssistant = 29,
        [EnumMember]
        Rule = 3,
        [EnumMember]
        Variable = 32,
    }
}
