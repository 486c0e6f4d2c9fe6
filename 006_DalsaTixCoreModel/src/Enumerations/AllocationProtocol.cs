namespace DalsaTix.Core.Model.Enumerations
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Enum of <see cref="AllocationProtocol"/>
    /// </summary>
    [DataContract]
    public enum AllocationProtocol
    {
        /// <summary>
        /// Job protocol
        /// </summary>
        [EnumMember]
        Job,

        /// <summary>
        /// Activity protocol
        /// </summary>
        [EnumMember]
        Activity
    }
}
