using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the registration type of a device. 
    /// </summary>
    [DataContract]
    public enum RegistrationType
    {
        /// <summary>
        /// Represents device of type terminal
        /// </summary>
        [EnumMember]
        Terminal = 0,

        /// <summary>
        /// Represents device of type gateway
        /// </summary>
        [EnumMember]
        Gateway = 1
    }
}
