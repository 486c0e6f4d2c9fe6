namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum JobVariableChangeControl
    {
        /// <summary>
        /// Unchanged is 0, so a default value means no change.
        /// </summary>
        [EnumMember]
        Unchanged,
        [EnumMember]
        New,
        [EnumMember]
        Modified,
        [EnumMember]
        Removed,
        // Members the repositories (017, 037, 054) name. An embedded process that 025 creates
        // (Allow) is inserted, and one it cancels (UpdateOnly) or completes (AutomaticallySet)
        // has its status updated, by 017 JobCommonRepository.UpdateEmbeddedProcess.
        [EnumMember]
        Allow = New,
        [EnumMember]
        AutomaticallySet = Modified,
        [EnumMember]
        Enable = 9,
        [EnumMember]
        Ignore,
        [EnumMember]
        JobVariableReadOnly = 12,
        [EnumMember]
        UpdateOnly = Modified,
        [EnumMember]
        Variable = 15,
    }
}
