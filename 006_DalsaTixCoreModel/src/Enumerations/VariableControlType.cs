using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration type for variable control type
    /// </summary>
    [DataContract]
    public enum VariableControlType
    {
        /// <summary>
        /// textbox with single line
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Singleline")]
        Singleline,
        /// <summary>
        /// textarea with multi line
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Multiline")]
        Multiline,
        /// <summary>
        /// dropdown list
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("DropDown")]
        DropDown,
        /// <summary>
        /// Email Address
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Email")]
        Email,
        [EnumMember]
        ComboBox,
        [EnumMember]
        EmailAddress,
        [EnumMember]
        MultiLineTextbox,
        [EnumMember]
        TextArea,
        [EnumMember]
        TextBoxMasked,
        [EnumMember]
        TextBoxMultiLine,
        [EnumMember]
        UrlLink,
    }
}
