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
        Added,
        Changed,
        Update,
        [EnumMember]
        Allow,
        [EnumMember]
        AutomaticallySet,
        [EnumMember]
        Enable,
        [EnumMember]
        Ignore,
        [EnumMember]
        Insert,
        [EnumMember]
        JobVariableReadOnly,
        [EnumMember]
        UpdateOnly,
        [EnumMember]
        Updated,
        [EnumMember]
        Variable,
    }
}
