using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Range of access level values.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Enum values ")]
    [DataContract]
    public enum ReportAccessLevel
    {
        /// <summary>
        /// Specifies that category access is required.
        /// </summary>
        [EnumMember]
        Category = 1,

        /// <summary>
        /// Specifies that subordinate access is required.
        /// </summary>
        [EnumMember]
        Subordinate = 2
    }
}
