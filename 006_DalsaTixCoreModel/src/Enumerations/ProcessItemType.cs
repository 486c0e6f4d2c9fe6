using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Describes the items of business process 
    /// </summary>
    [DataContract]
    public enum ProcessItemType
    {
        /// <summary>
        /// Represents the process variable and its info
        /// </summary>
        [EnumMember]
        Variable = 0,

        /// <summary>
        /// Represents the process state and its info.
        /// </summary>
        [EnumMember]
        State = 1,

        /// <summary>
        /// Represents the process milestone and its info.
        /// </summary>
        [EnumMember]
        Milestone = 2,

        /// <summary>
        /// Represents the process role and its info.
        /// </summary>
        [EnumMember]
        Role = 3,

        /// <summary>
        /// Represents the process event and its info.
        /// </summary>
        [EnumMember]
        ProcessEvent = 4,

        /// <summary>
        /// Represents the process data model and its info.
        /// </summary>
        [EnumMember]
        DataModel = 5,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        MapVariable = Variable,
    }
}
