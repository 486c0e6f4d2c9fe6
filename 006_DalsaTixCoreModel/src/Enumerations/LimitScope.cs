namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Scope of a node's milestone limit (NODE milestone SCOPE column): the current process only or the whole job.
    /// </summary>
    [DataContract]
    public enum LimitScope
    {
        [EnumMember]
        Local = 0,

        [EnumMember]
        Global = 1,
    }
}
