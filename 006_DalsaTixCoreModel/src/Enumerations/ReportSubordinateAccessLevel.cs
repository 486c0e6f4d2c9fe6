using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Range of access level values.
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Predefined Enum values")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Predefined Enum values")]
    public enum ReportSubordinateAccessLevel
    {
        /// <summary>
        /// Specifies that creator of resource is required.
        /// </summary>
        [EnumMember]
        CreatedBy = 1,

        /// <summary>
        /// Specifies that resource owner is required.
        /// </summary>
        [EnumMember]
        Owner = 2,

        /// <summary>
        /// Specifies that the completor of the resource is required.
        /// </summary>
        [EnumMember]
        CompletedBy = 4,
    }
}
