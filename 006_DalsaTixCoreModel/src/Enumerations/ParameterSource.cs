/*
 * Data-contract sources a parameter value can come from. Members up to ScanVrsProfile are implicit
 * (0 to 10) and later ones are pinned. Control, Server and NotSet alias Form, Session and
 * NotSpecified, so 0, 2 and 7 each carry two names.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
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
        /// <summary>
        /// Control aliases Form (0), and Class is then pinned to 12, so 11 has no member.
        /// </summary>
        [EnumMember]
        Control = Form,
        [EnumMember] Class = 12,
        [EnumMember] Client = 13,
        [EnumMember] Constant = 14,
        [EnumMember] CurrentContextValue = 15,
        [EnumMember] Custom = 16,
        [EnumMember] ExpressionBuilder = 17,
        /// <summary>
        /// Global is 18 and is followed by Literal at 20, leaving 19 without a member.
        /// </summary>
        [EnumMember] Global = 18,
        [EnumMember] Literal = 20,
        [EnumMember] Manual = 21,
        [EnumMember] Mapped = 22,
        [EnumMember] Path = 23,
        /// <summary>
        /// Server reuses Session's 2 and fills no slot, so 24 stays without a member before Static
        /// at 25.
        /// </summary>
        [EnumMember] Server = Session,
        [EnumMember] Static = 25,
        [EnumMember] Undefined = 26,
        [EnumMember] eLocal = 27,
        [EnumMember]
        Activity = 28,
        [EnumMember]
        CaseData = 29,
        [EnumMember]
        Page = 30,
        [EnumMember]
        RuntimeInput = 31,
        [EnumMember]
        SystemValue = 32,
        [EnumMember]
        Variable = 33,
        /// <summary>
        /// FormContext, at 34, is the highest pinned value, and Unknown below takes 35, while
        /// NotSet only reuses 7.
        /// </summary>
        [EnumMember]
        FormContext = 34,

        /// <summary>
        /// NotSet (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        NotSet = NotSpecified,

        /// <summary>
        /// Unknown (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Unknown = 35,
    }
}
