// ReSharper disable once CheckNamespace
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Possible values of assigned to targets <see cref="ActivityAssignedTo"/>.
    /// </summary>
    [DataContract]
    public enum ActivityAssignedTo
    {
        /// <summary>
        /// This is for Me Only
        /// </summary>
        [EnumMember]
        MeOnly,

        /// <summary>
        /// This is for Me and any groups I am in
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "AmIn", Justification = "Porting as is")]
        MeAndAnyGroupsIAmIn,

        /// <summary>
        /// This is for Selected Worker Or Group
        /// </summary>
        [EnumMember]
        SelectedWorkerOrGroup,

        /// <summary>
        /// This is for subordinates
        /// </summary>
        [EnumMember]
        Subordinates,

        /// <summary>
        /// User (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        User = 4,

        /// <summary>
        /// Group (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Group = 5,
    }
}
