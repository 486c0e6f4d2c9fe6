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
        TouchHtml = 5,
        [EnumMember]
        Verification = 6,
        [EnumMember]
        Button = 7,
        [EnumMember]
        Calendar = 8,
        [EnumMember]
        CheckBox = 9,
        [EnumMember]
        Checkbox = 10,
        [EnumMember]
        Dropdown = 11,
        [EnumMember]
        Label = 12,
        [EnumMember]
        RadioButtonList = 13,
        [EnumMember]
        Table = 14,
        [EnumMember]
        TextBox = 15,
        [EnumMember]
        Textbox = 16,
    }
}
