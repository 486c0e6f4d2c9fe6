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
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Allow = 7,
        [EnumMember]
        AutomaticallySet,
        [EnumMember]
        Enable,
        [EnumMember]
        Ignore,
        [EnumMember]
        JobVariableReadOnly = 12,
        [EnumMember]
        UpdateOnly,
        [EnumMember]
        Variable = 15,
    }
}
