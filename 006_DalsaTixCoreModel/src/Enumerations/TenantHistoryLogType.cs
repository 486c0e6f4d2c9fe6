using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Bit flags starting at 1, with no zero member; for example WorkerTaskLog | UserLog is 5. A
    /// value of 0 matches no named member.
    /// </summary>
    [DataContract]
    [Flags]
    public enum TenantHistoryLogType
    {
        [EnumMember]
        WorkerTaskLog = 1,
        [EnumMember]
        AutoActivityLog = 2,
        [EnumMember]
        UserLog = 4,
        [EnumMember]
        DocumentVolumeLog = 8,
        All = WorkerTaskLog | AutoActivityLog | UserLog | DocumentVolumeLog,
        // Members the repositories (017, 037, 054) name.
        None = 32,
        TenantActivityLog = 64,
        Activity = 512,
        LoggedOnUserCount = 2048,
        SystemMonitor = 4096,
    }
}
