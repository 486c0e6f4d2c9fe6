using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerates different PDF file versions
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Predefined Enum values")]
    public enum CapturePdfVersion
    {
        /// <summary>
        /// Automatic
        /// </summary>
        [EnumMember]
        Auto = 1,
        /// <summary>
        /// Version 1.3
        /// </summary>
        [EnumMember]
        Version1Dot3 = 3,
        /// <summary>
        /// Version 1.4
        /// </summary>
        [EnumMember]
        Version1Dot4 = 4,
        /// <summary>
        /// Version 1.5
        /// </summary>
        [EnumMember]
        Version1Dot5 = 5,
        /// <summary>
        /// Version 1.6
        /// </summary>
        [EnumMember]
        Version1Dot6 = 6,
        /// <summary>
        /// Version 1.7
        /// </summary>
        [EnumMember]
        Version1Dot7 = 7,
        [EnumMember]
        PdfA1A = 8,
        [EnumMember]
        PdfA1B = 9,
        [EnumMember]
        Version6 = 10,
    }
}
