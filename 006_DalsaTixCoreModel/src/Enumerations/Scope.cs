namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Scope of a node's automation state (NODE_STATE.STATE_SCOPE); Undefined where the node has none.
    /// </summary>
    [DataContract]
    public enum Scope
    {
        [EnumMember]
        Undefined = 0,

        [EnumMember]
        Process = 1,

        [EnumMember]
        Job = 2,
    }
}
