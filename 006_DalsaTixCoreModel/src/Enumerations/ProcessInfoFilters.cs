using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This is a flags enum used to specify the process information to return.
    /// </summary>
    [Flags]
    [DataContract]
    public enum ProcessInfoFilters
    {
        /// <summary>
        /// No additional information
        /// </summary>
        [EnumMember]
        None = 0b0,

        /// <summary>
        /// Include annotations.
        /// </summary>
        [EnumMember]
        Annotations = 0b1,

        /// <summary>
        /// Include attachments.
        /// </summary>
        [EnumMember]
        Attachments = 0b10,
    }
}
