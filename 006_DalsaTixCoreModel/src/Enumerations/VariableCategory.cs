using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration type for variable category
    /// </summary>
    [DataContract]
    public enum VariableCategory
    {
        /// <summary>
        /// JobVariable category
        /// </summary>
        [EnumMember]
        JobVariable,

        /// <summary>
        /// ServerVariable category
        /// </summary>
        [EnumMember]
        ServerVariable,

        /// <summary>
        /// StaticComplexVariable category
        /// </summary>
        [EnumMember]
        StaticComplexVariable,

        /// <summary>
        /// VariableNotFound category
        /// </summary>
        [EnumMember]
        VariableNotFound,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Automation,
        [EnumMember]
        Case,
        [EnumMember]
        None,
        [EnumMember]
        Normal,
        [EnumMember]
        Other,
        [EnumMember]
        Process,
        [EnumMember]
        Reference,
        [EnumMember]
        Found,
        [EnumMember]
        System = 13,
    }
}
