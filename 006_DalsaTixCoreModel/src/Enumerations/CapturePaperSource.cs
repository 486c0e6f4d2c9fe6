using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies where the scan comes from
    /// </summary>
    /// <remarks>
    /// Important: Values need to match the values of the 'Papersource' enum in VRS (enVerifierScanPaperSource).
    /// There are several more enums that need to align with VRS.  
    /// </remarks>
    [DataContract]
    public enum CapturePaperSource
    {
        /// <summary>
        /// Any
        /// </summary>
        [EnumMember]
        Any = -1,
        /// <summary>
        /// Flat bed
        /// </summary>
        [EnumMember]
        Flatbed = 0,
        /// <summary>
        /// Automatic document feeder
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ADF", Justification = "Required")]
        ADF = 1
    }
}
