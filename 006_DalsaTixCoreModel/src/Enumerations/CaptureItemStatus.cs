/*
 * Lists statuses of a capture item as data-contract enum members numbered implicitly in
 * declaration order, with Saved at 0 and Released at 1.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureItemStatus.
    /// </summary>
    [DataContract]
    public enum CaptureItemStatus
    {
        /// <summary>
        /// Saved.
        /// </summary>
        [EnumMember]
        Saved,

        /// <summary>
        /// Released.
        /// </summary>
        [EnumMember]
        Released,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Development,
        /// <summary>
        /// The later members count on from Development at 2, so Modeling is 3 and Draft, the last,
        /// is 14; reordering them changes those numbers.
        /// </summary>
        [EnumMember]
        Modeling,
        [EnumMember]
        Active,
        [EnumMember]
        CheckedIn,
        [EnumMember]
        Editing,
        [EnumMember]
        Experimental,
        [EnumMember]
        Builtin,
        [EnumMember]
        Complete,
        [EnumMember]
        Current,
        [EnumMember]
        Import,
        [EnumMember]
        New,
        [EnumMember]
        Process,
        [EnumMember]
        Draft,
    }
}
