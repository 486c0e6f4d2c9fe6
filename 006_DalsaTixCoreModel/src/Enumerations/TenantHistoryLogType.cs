using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Bit flags starting at 1, and None (0) when no log is left; for example WorkerTaskLog |
    /// UserLog is 5.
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
        [EnumMember]
        All = WorkerTaskLog | AutoActivityLog | UserLog | DocumentVolumeLog,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        None = 0,
        [EnumMember]
        TenantActivityLog = 64,
        [EnumMember]
        Activity = AutoActivityLog,
        [EnumMember]
        LoggedOnUserCount = UserLog,
        [EnumMember]
        SystemMonitor = WorkerTaskLog,
    }
}
