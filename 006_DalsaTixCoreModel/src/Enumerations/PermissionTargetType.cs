namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Kind of item an access permission row applies to (PERMISSION ACCESS_TYPE column).
    /// </summary>
    [DataContract]
    public enum PermissionTargetType
    {
        [EnumMember]
        Process = 0,

        [EnumMember]
        Form = 1,
    }
}
