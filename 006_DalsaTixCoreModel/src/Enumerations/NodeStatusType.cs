namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Status of a resource of a live activity (LIVE_ACTIVITY_RESOURCE.STATUS); Inactive is the
    /// code of ResourceStatus.Inactive, which the other queries of that column exclude.
    /// </summary>
    [DataContract]
    public enum NodeStatusType
    {
        [EnumMember]
        Active = 0,

        [EnumMember]
        Inactive = 2,
    }
}
