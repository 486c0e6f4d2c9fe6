namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Sequence under which a node's activity variables are stored (ACTIVITY_VARIABLE SEQUENCE column).
    /// </summary>
    [DataContract]
    public enum VariableSequence
    {
        [EnumMember]
        Sequence0 = 0,

        [EnumMember]
        Sequence1 = 1,
    }
}
