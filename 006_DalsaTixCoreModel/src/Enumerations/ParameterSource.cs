using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Where a parameter value comes from; NotSpecified is not first, so the default value 0 is
    /// Form.
    /// </summary>
    [DataContract]
    public enum ParameterSource
    {
        [EnumMember]
        Form,
        [EnumMember]
        Inline,
        [EnumMember]
        Session,
        [EnumMember]
        FormVariable,
        [EnumMember]
        CustomSession,
        [EnumMember]
        InlineScript,
        [EnumMember]
        SecureSession,
        [EnumMember]
        NotSpecified,
        [EnumMember]
        Asset,
        [EnumMember]
        Expression,
        [EnumMember]
        ScanVrsProfile,
        [EnumMember]
        Control
    }
}
