using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration type for access scope of a variable
    /// </summary>
    [DataContract]
    public enum VariableAccessScope
    {
        /// <summary>
        /// Accessible from the enclosed subprocess
        /// </summary>
        [EnumMember]
        Public,

        /// <summary>
        /// Accessible only in the current process
        /// </summary>
        [EnumMember]
        Private
    }
}
