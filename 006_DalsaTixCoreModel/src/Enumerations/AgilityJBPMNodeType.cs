namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Node kinds of the job engine that are stored in the NODE_TYPE column of the job history and
    /// are not a <see cref="NodeType"/> of the process designer. The AI nodes take the Generative AI
    /// node number and the first number after the last NodeType member.
    /// </summary>
    [DataContract]
    public enum AgilityJBPMNodeType : short
    {
        [EnumMember]
        AI_ACTIVITY_NODE = 157,

        [EnumMember]
        AI_DECISION_NODE = 446,
    }
}
