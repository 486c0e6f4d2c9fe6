using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ComponentModel;

    /// <summary>
    /// Represents the Use of this particular property.
    /// </summary>
    [DataContract]
    public enum PropertyInfoType
    {
        /// <summary>
        /// Property not defined.
        /// </summary>
        [Description("NotAProperty")]
        [EnumMember]
        NotAProperty = 0,

        /// <summary>
        /// GetProperty
        /// </summary>
        [Description("GetProperty")]
        [EnumMember]
        GetProperty = 1,

        /// <summary>
        /// SetProperty
        /// </summary>
        [Description("SetProperty")]
        [EnumMember]
        SetProperty = 2,

        /// <summary>
        /// GetAndSetProperty
        /// </summary>
        [Description("GetAndSetProperty")]
        [EnumMember]
        GetAndSetProperty = 3,
    }
}
