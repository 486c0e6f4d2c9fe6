/*
 * Data-contract PDF/A conformance choices, numbered implicitly in declaration order from None = 0.
 * The order is not grouped by part: PdfA_2b (7) and PdfA_3b (8) come after PdfA_3u (6), so a
 * numeric range such as 3 to 4 covers only PdfA_2a and PdfA_2u, not every part-2 member. Each
 * SuppressMessage attribute only silences an analyzer naming rule for its member and has no effect
 * on the value or on serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// PDF/A compliance modes.
    /// </summary>
    [DataContract]
    public enum PdfAComplianceMode
    {
        /// <summary>
        /// The None.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// The pdf a_1a.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Enum values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "a", Justification = "Predefined Enum values")]
        [EnumMember]
        PdfA_1a,

        /// <summary>
        /// The pdf a_1b.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Enum values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "b", Justification = "Predefined Enum values")]
        [EnumMember]
        PdfA_1b,

        /// <summary>
        /// The pdf a_2a.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Enum values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "a", Justification = "Predefined Enum values")]
        [EnumMember]
        PdfA_2a,

        /// <summary>
        /// The pdf a_2u.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Enum values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "u", Justification = "Predefined Enum values")]
        [EnumMember]
        PdfA_2u,

        /// <summary>
        /// The pdf a_3a.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Enum values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "a", Justification = "Predefined Enum values")]
        [EnumMember]
        PdfA_3a,

        /// <summary>
        /// The pdf a_3u.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Enum values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "u", Justification = "Predefined Enum values")]
        [EnumMember]
        PdfA_3u,

        /// <summary>
        /// The pdf a_2b.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Enum values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "b", Justification = "Predefined Enum values")]
        [EnumMember]
        PdfA_2b,

        /// <summary>
        /// The pdf a_3b.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Enum values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "b", Justification = "Predefined Enum values")]
        [EnumMember]
        PdfA_3b,
        /// <summary>
        /// A1 is 9 and, unlike the PdfA_ members, has no underscore or suppression. It is a value
        /// separate from PdfA_1a (1) and PdfA_1b (2), so a switch over the PdfA_ members does not
        /// cover it.
        /// </summary>
        [EnumMember]
        A1,
        /// <summary>
        /// A3 is 10, the last value, and is distinct from PdfA_3a (5), PdfA_3u (6) and PdfA_3b (8);
        /// members added after it keep every existing number.
        /// </summary>
        [EnumMember]
        A3,
    }
}
