/*
 * Lists modes of operation; Create and Package alias Compose at 0, and Modify aliases Rerun at 2.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum CCMModeOfOperation
    {
        [EnumMember]
        Compose,

        [EnumMember]
        Review,

        [EnumMember]
        Rerun,
        [EnumMember] StoreLater = 3,
        [EnumMember]
        Standard = 4,
        [EnumMember]
        Create = Compose,
        [EnumMember]
        Modify = Rerun,
        [EnumMember]
        Package = Compose,
        /// <summary>
        /// OnDemand is 8, leaving 5 to 7 unassigned.
        /// </summary>
        [EnumMember]
        OnDemand = 8,
    }
}
