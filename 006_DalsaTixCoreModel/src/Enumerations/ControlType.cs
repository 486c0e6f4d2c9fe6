using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerated type which defines the various control types.
    /// </summary>
    [DataContract]
    public enum ControlType
    {
        /// <summary>
        /// bar chart.
        /// </summary>
        [EnumMember]
        [Description("Bar")]
        Bar,
        /// <summary>
        /// pie chart
        /// </summary>
        [EnumMember]
        [Description("Pie")]
        Pie,
        /// <summary>
        /// funnel chart
        /// </summary>
        [EnumMember]
        [Description("Funnel")]
        Funnel,
        /// <summary>
        /// gauge chart
        /// </summary>
        [EnumMember]
        [Description("Gauge")]
        Gauge,
        /// <summary>
        /// text chart
        /// </summary>
        [EnumMember]
        [Description("Textual")]
        Textual,
        [EnumMember]
        TouchHtml = (int)FormControlType.TouchHtmlControl,
        [EnumMember]
        Verification = (int)FormControlType.CaptureVerification,
        [EnumMember]
        Button = (int)FormControlType.Button,
        [EnumMember]
        Calendar = (int)FormControlType.Calendar,
        [EnumMember]
        CheckBox = (int)FormControlType.CheckBox,
        [EnumMember]
        Checkbox = (int)FormControlType.CheckBox,
        [EnumMember]
        Dropdown = (int)FormControlType.DropDownList,
        [EnumMember]
        Label = (int)FormControlType.Label,
        [EnumMember]
        RadioButtonList = (int)FormControlType.RadioButtonList,
        [EnumMember]
        Table = (int)FormControlType.Table,
        [EnumMember]
        TextBox = (int)FormControlType.TextBox,
        [EnumMember]
        Textbox = (int)FormControlType.TextBox,
    }
}
