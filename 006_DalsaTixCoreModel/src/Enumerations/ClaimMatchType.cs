using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies how a claim is matched
    /// </summary>
    [DataContract]
    public enum ClaimMatchType
    {
        /// <summary>
        /// Match by user name
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Username", Justification = "This name is correct")]
        [EnumMember]
        Username,
        /// <summary>
        /// Match by email
        /// </summary>
        [EnumMember]
        Email,
        [EnumMember]
        UserID,
    }
}
