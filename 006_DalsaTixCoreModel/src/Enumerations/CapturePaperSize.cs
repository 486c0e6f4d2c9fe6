using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerates the paper size used.
    /// </summary>
    /// <remarks>
    /// Important: Values need to match the values of the 'Paper dimension' enum in VRS (enVerifierPaperSize).
    /// There are several more enums that need to align with VRS.  
    /// </remarks>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Required")]
    public enum CapturePaperSize
    {
        /// <summary>
        /// MM210X297
        /// </summary>
        [EnumMember]
        MM210X297 = 1,

        /// <summary>
        /// Jisb5
        /// </summary>
        [EnumMember]
        Jisb5 = 2,

        /// <summary>
        /// 85X11
        /// </summary>
        [EnumMember]
        Inches85X11 = 3,

        /// <summary>
        /// 8inch 5X14
        /// </summary>
        [EnumMember]
        Inches85X14 = 4,

        /// <summary>
        /// MM148X210
        /// </summary>
        [EnumMember]
        MM148X210 = 5,

        /// <summary>
        /// IsoB4
        /// </summary>
        [EnumMember]
        IsoB4 = 6,

        /// <summary>
        /// Iso B6
        /// </summary>
        [EnumMember]
        IsoB6 = 7,

        /// <summary>
        /// 11X17
        /// </summary>
        [EnumMember]
        Inches11X17 = 9,

        /// <summary>
        /// 10inch 5X7inch 25
        /// </summary>
        [EnumMember]
        Inches105X725 = 10,

        /// <summary>
        /// Iso A3
        /// </summary>
        [EnumMember]
        IsoA3 = 11,

        /// <summary>
        /// IsoB3
        /// </summary>
        [EnumMember]
        IsoB3 = 12,

        /// <summary>
        /// Iso A6
        /// </summary>
        [EnumMember]
        IsoA6 = 13,

        /// <summary>
        /// Iso C4
        /// </summary>
        [EnumMember]
        IsoC4 = 14,

        /// <summary>
        /// Iso C5
        /// </summary>
        [EnumMember]
        IsoC5 = 15,

        /// <summary>
        /// Iso C6
        /// </summary>
        [EnumMember]
        IsoC6 = 16,

        /// <summary>
        /// Business Card
        /// </summary>
        [EnumMember]
        BusinessCard = 53,

        /// <summary>
        /// Custom paper size
        /// </summary>
        [EnumMember]
        Custom = 54,

        /// <summary>
        /// As Scanned
        /// </summary>
        [EnumMember]
        AsScanned = 55,

        /// <summary>
        /// Maximum
        /// </summary>
        [EnumMember]
        Maximum = 56,

        /// <summary>
        /// Half Letter
        /// </summary>
        [EnumMember]
        HalfLetter = 52,

        /// <summary>
        /// Iso B5
        /// </summary>
        [EnumMember]
        IsoB5 = 29,

        /// <summary>
        /// Jisb3
        /// </summary>
        [EnumMember]
        Jisb3 = 37,

        /// <summary>
        /// Jisb4
        /// </summary>
        [EnumMember]
        Jisb4 = 38,

        /// <summary>
        /// Jisb6
        /// </summary>
        [EnumMember]
        Jisb6 = 39,

        /// <summary>
        /// Iso C3
        /// </summary>
        [EnumMember]
        IsoC3 = 47,
        [EnumMember]
        A2R = IsoB3,
        [EnumMember]
        A3R = IsoA3,
        [EnumMember]
        A4 = MM210X297,
        [EnumMember]
        A4R = Jisb5,
        [EnumMember]
        A5 = MM148X210,
        [EnumMember]
        A5R = IsoB4,
        [EnumMember]
        A5R5 = IsoB6,
        [EnumMember]
        A6R = IsoA6,
        [EnumMember]
        Legal = Inches85X14,
        [EnumMember]
        Letter = Inches85X11,
        [EnumMember]
        LetterR = Inches11X17,
        [EnumMember]
        MailC5 = IsoC5,
        [EnumMember]
        MailC6 = IsoC6,
        [EnumMember]
        MailDL = IsoC4,
        [EnumMember]
        Other = Custom,
        [EnumMember]
        SparseDocument = 72,
        [EnumMember]
        StatementR = Inches105X725,
    }
}
