namespace DalsaTix.Core.Model.Enumerations
{
    using System;

    /// <summary>
    /// ACL permissions as bit flags: read 1, update 2, delete 4.
    /// </summary>
    [Flags]
    public enum AclPermissionType
    {
        ReadUpdateDelete = 7,
    }
}
