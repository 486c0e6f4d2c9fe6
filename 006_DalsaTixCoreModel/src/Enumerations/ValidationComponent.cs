using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration of the components performing a validation
    /// </summary>
    [DataContract]
    public enum ValidationComponent
    {
        /// <summary>
        /// Unknown component performing the validation.
        /// </summary>
        [EnumMember]
        Unknown,

        /// <summary>
        /// The validation is performed in MAB.
        /// </summary>
        [EnumMember]
        ManualCaptureActivity,

        /// <summary>
        /// Validation is performed in TaldeRo Server running transformation projects.
        /// </summary>
        [EnumMember]
        TransformationServer,

        /// <summary>
        /// Validation is performed in TaldeRo Designer during client side validation.
        /// </summary>
        [EnumMember]
        TransformationDesigner,
        [EnumMember]
        BatchClass,
        [EnumMember]
        None,
    }
}
