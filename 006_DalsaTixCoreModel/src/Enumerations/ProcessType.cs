using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the type of process. 
    /// </summary>
    [DataContract]
    public enum ProcessType
    {
        /// <summary>
        /// Represents process
        /// </summary>
        [EnumMember]
        BusinessProcess = 0,

        /// <summary>
        /// Represents case type
        /// </summary>
        [EnumMember]
        CaseDefinition = 1,

        /// <summary>
        /// Represents case fragment type
        /// </summary>
        [EnumMember]
        CaseFragment = 2,

        /// <summary>
        /// Represents straight through map type
        /// </summary>
        [EnumMember]
        StraightThroughMap = 3,

        /// <summary>
        /// To support retrieval of all type of process components
        /// </summary>
        [EnumMember]
        All = 4,

        /// <summary>
        /// To support business rule process component
        /// </summary>
        [EnumMember]
        BusinessRule = 5,

        /// <summary>
        /// To support custom services 
        /// </summary>
        [EnumMember]
        CustomService = 6,

        /// <summary>
        /// To Support decision tree
        /// </summary>
        [EnumMember]
        DecisionTree = 7,

        /// <summary>
        /// To Support decision table
        /// </summary>
        [EnumMember]
        DecisionTable = 8,

        /// <summary>
        /// To Support digital assistant
        /// </summary>
        [EnumMember]
        DigitalAssistant = 9,
        [EnumMember]
        Job = 10,
        [EnumMember]
        None = -1
    }
}
