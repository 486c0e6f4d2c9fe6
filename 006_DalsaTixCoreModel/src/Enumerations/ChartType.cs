using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the chart type
    /// </summary>
    [DataContract]
    public enum ChartType
    {
        /// <summary>
        /// Bar chart
        /// </summary>
        [EnumMember]
        Bar,
        /// <summary>
        /// Pie chart
        /// </summary>
        [EnumMember]
        Pie,
        /// <summary>
        /// Column chart
        /// </summary>
        [EnumMember]
        Column,
        /// <summary>
        /// Line chart
        /// </summary>
        [EnumMember]
        Line,
        [EnumMember]
        Waffle,
    }
}
