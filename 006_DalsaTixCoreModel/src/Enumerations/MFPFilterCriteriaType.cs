namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents enums related to the MFP filtering. Example: "Exclude MFP Devices", "Include MFP FriendlyNames and MFP Only Devices"
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
    public enum MFPFilterCriteriaType
    {
        /// <summary>
        /// ExcludeMFPOnly is 0 and is the default criteria. The order of the members sets the
        /// numbers 0 to 2 that are used in the contract.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        [EnumMember]
        ExcludeMFPOnly,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        [EnumMember]
        MFPFriendlyAndMFPOnly,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        [EnumMember]
        MFPOnlyNoPasswordRequired,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ItemsInRetry = MFPOnlyNoPasswordRequired,
        [EnumMember]
        ItemsReadyForCompletion = MFPFriendlyAndMFPOnly,
    }

}
