using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Represent the redirect event type
    /// </summary>
    [DataContract]
    public enum RedirectEventType
    {
        /// <summary>
        /// Define InternalRedirect type.
        /// </summary>
        [EnumMember]
        Internal = 0,

        /// <summary>
        /// Define ExternalRedirect type.
        /// </summary>
        [EnumMember]
        External = 1,

        /// <summary>
        /// Define OriginRedirect type.
        /// </summary>
        [EnumMember]
        Origin = 2,

        /// <summary>
        /// Define DynamicRedirect type.
        /// </summary>
        [EnumMember]
        Dynamic = 3,

        /// <summary>
        /// Define CaptureOriginRedirect type.
        /// </summary>
        [EnumMember]
        Insight = 4,
        [EnumMember] AnotherFormComponent = External,
        [EnumMember] Back = Origin,
        [EnumMember] PreviousForm = 7,
        [EnumMember] SessionProperties = 8,
        [EnumMember] ToAnotherForm = Internal,
        [EnumMember]
        CustomUrl = Dynamic,
        [EnumMember]
        CustomWorkType = Dynamic,
        [EnumMember]
        Requestor = Internal,
    }
}
