namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Status of a resource row of a live activity (LIVE_ACTIVITY_RESOURCE.STATUS): a Pending row
    /// waits for the resource (0, as the repositories reset it), a Destributed row has been handed out.
    /// </summary>
    [DataContract]
    public enum LiveResourceStatus : short
    {
        [EnumMember]
        Pending = 0,

        [EnumMember]
        Destributed = 1,
    }
}
