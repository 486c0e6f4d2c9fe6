using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Direction in which radio button list items are displayed
    /// </summary>
    [DataContract]
    public enum RadioButtonListDirection
    {
        /// <summary>
        /// Horizontal alignment
        /// </summary>
        [EnumMember]
        Horizontal = 0,

        /// <summary>
        /// Vertical alignment
        /// </summary>
        [EnumMember]
        Vertical = 1
    }
}
