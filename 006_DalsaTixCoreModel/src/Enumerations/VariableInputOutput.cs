using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration type for variable input / output
    /// </summary>
    [DataContract]
    public enum VariableInputOutput
    {
        /// <summary>
        /// Input type
        /// </summary>
        [EnumMember]
        Input,

        /// <summary>
        /// Output type
        /// </summary>
        [EnumMember]
        Output,

        /// <summary>
        /// InputOutput type
        /// </summary>
        [EnumMember]
        InputOutput,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        InputVariables = 5,
        [EnumMember]
        None,
        [EnumMember]
        Undefined = 9,
    }
}
