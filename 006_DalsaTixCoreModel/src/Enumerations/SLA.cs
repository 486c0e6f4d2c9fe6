using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// SLA status enum
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
    [DataContract]
    public enum SLA
    {
        /// <summary>
        /// SLA = All
        /// </summary>
        [EnumMember]
        All = 0,

        /// <summary>
        /// SLA = Green
        /// </summary>
        [EnumMember]
        Green = 1,

        /// <summary>
        /// SLA = Amber
        /// </summary>
        [EnumMember]
        Amber = 2,

        /// <summary>
        /// SLA = Red
        /// </summary>
        [EnumMember]
        Red = 3,

        /// <summary>
        /// SLA over 100%.
        /// </summary>
        [EnumMember]
        Black = 4,

        /// <summary>
        /// SLA = Violated
        /// </summary>
        [EnumMember]
        Purple = 5,
    }
}
