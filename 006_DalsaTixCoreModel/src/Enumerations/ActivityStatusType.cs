namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Status of a completed-work activity row (ACTIVITY.STATUS).
    /// </summary>
    [DataContract]
    public enum ActivityStatusType
    {
        [EnumMember]
        Active = 0,

        [EnumMember]
        Complete = 1,
    }
}
