using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Identifies the mapping type used in an integration.
    /// Data mapping:  Map process data to the integration input.
    /// State mapping: Use the process state to determine what data is exchanged with the integration.
    /// </summary>
    [DataContract]
    public enum DataMappingType
    {
        /// <summary>
        /// None is -1 as "not set"; VariableMapping is 0 and is what an uninitialised field holds.
        /// </summary>
        [EnumMember]
        None = -1,
        [EnumMember]
        VariableMapping = 0,
        [EnumMember]
        DataMapping = 1,
        [EnumMember]
        StateMapping = 2,
        [EnumMember]
        JobMapping = 3,
        [EnumMember]
        EventMapping = 4,
        [EnumMember]
        SourceMapping = 5,
        [EnumMember]
        CaseRefMapping = 6,
        [EnumMember]
        CaseIdMapping = 7,
        /// <summary>
        /// Values are fixed and contiguous from 0; add new members after the last value.
        /// </summary>
        [EnumMember]
        DocumentIdMapping = 8,
    }
}
