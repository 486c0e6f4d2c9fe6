namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// What a milestone due date is measured against (MILESTONE SCOPE column).
    /// </summary>
    [DataContract]
    public enum MilestoneDueDateScope
    {
        [EnumMember]
        CurrentActivity = 0,

        [EnumMember]
        CurrentProcess = 1,
    }
}
