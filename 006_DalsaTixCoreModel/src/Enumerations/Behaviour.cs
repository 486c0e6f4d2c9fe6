/*
 * Defines two content behaviours, FreeContent at 0 and RestrictedContent at 1, with alias names
 * mapped onto them.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Behaviour.
    /// </summary>
    [DataContract, SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Behaviour", Justification = "This is Required")]
    public enum Behaviour
    {
        /// <summary>
        /// FreeContent.
        /// </summary>
        [EnumMember]
        FreeContent,

        /// <summary>
        /// RestrictedContent.
        /// </summary>
        [EnumMember]
        RestrictedContent,
        /// <summary>
        /// Editable and ReadWrite share FreeContent's value 0 and SingleSelect shares 1, so
        /// comparisons cannot tell an alias from its target.
        /// </summary>
        [EnumMember] Editable = FreeContent,
        [EnumMember] ReadWrite = FreeContent,
        [EnumMember] SingleSelect = RestrictedContent,
    }
}
