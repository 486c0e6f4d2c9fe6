/*
 * Action kinds numbered implicitly from Create at 0 to Merge at 6; inserting a member renumbers
 * all later ones.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;
    [DataContract]
    public enum DynamicsAxActionType
    {
        [EnumMember]
        Create,
        [EnumMember]
        Update,
        [EnumMember]
        Delete,
        [EnumMember]
        Retrieve,
        [EnumMember]
        Search,
        [EnumMember]
        QueryEntity,
        [EnumMember]
        Merge,
    }
}
