using Agility.Common.Validation;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model
{
    /// <summary>
    /// An enum containing whether the annotation will be moved when page is rotated.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Behaviour", Justification = "This is Required")]
    [DataContract]
    public enum Behaviour
    {
        /// <summary>
        /// A FreeContent is an annotation that will move along if the page is rotated.
        /// </summary>
        [EnumMember]
        FreeContent = 0,

        /// <summary>
        /// A RestrictedContent is an annotation that will not move along if the page is
        /// rotated and stamps along once the page is rotated back to normal.
        /// </summary>
        [EnumMember]
        RestrictedContent = 1
    }
}
