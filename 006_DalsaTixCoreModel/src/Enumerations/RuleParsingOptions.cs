using System;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Enum for different options to specify while parsing rule.
    /// </summary>
    [DataContract]
    [Flags]
    public enum RuleParsingOptions
    {
        /// <summary>
        /// No options specified.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Option to parse only variables.
        /// </summary>
        [EnumMember]
        ParseOnlyVariables = 1
    }
}
