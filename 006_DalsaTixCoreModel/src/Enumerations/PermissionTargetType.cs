namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// ACCESS_TYPE of an item's access permission rows (ACCESS_TOKEN): the rows of processes and of
    /// forms both carry 0, as the protection checks (CheckIfProcessProtected, CheckIfFormProtected) read them.
    /// </summary>
    [DataContract]
    public enum PermissionTargetType
    {
        [EnumMember]
        Process = 0,

        [EnumMember]
        Form = 0,
    }
}
