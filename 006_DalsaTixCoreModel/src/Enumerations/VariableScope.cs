using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration type for variable scope type
    /// </summary>
    [DataContract]
    public enum VariableScope
    {
        /// <summary>
        /// Process level variable
        /// </summary>
        [EnumMember]
        Process,
        /// <summary>
        /// Server Level Variable
        /// </summary>
        [EnumMember]
        Server,
        /// <summary>
        /// Case level variable
        /// </summary>
        [EnumMember]
        Case,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Public = 5,
        [EnumMember]
        User = 7,
        [EnumMember]
        View,
        [EnumMember]
        Project = 11,
    }
}
