/*
 * Names the kinds of association as data-contract enum members with implicit values counting from
 * 0, so Map is 0, Variable is 2 and manual, the last, is 26; only Map, Node and Variable carry a
 * Description attribute.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// AssociationType.
    /// </summary>
    [DataContract]
    public enum AssociationType
    {
        /// <summary>
        /// Map.
        /// </summary>
        [Description("Map")]
        [EnumMember]
        Map,

        /// <summary>
        /// Node.
        /// </summary>
        [Description("Node")]
        [EnumMember]
        Node,

        /// <summary>
        /// Variable.
        /// </summary>
        [Description("Variable")]
        [EnumMember]
        Variable,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Activity,
        /// <summary>
        /// Inserting a member anywhere above shifts the integer of every later member by one.
        /// </summary>
        [EnumMember]
        ActivityVariable,
        [EnumMember]
        Actual,
        [EnumMember]
        Associated,
        [EnumMember]
        BusinessProcess,
        [EnumMember]
        Data,
        [EnumMember]
        DirectlyAssociated,
        [EnumMember]
        DynamicDueDateBased,
        [EnumMember]
        ForwardAssociation,
        [EnumMember]
        Literal,
        /// <summary>
        /// NODE (13) is a member distinct from Node (1) and node (24), since C# names are
        /// case-sensitive; a case-sensitive parse keeps the three apart.
        /// </summary>
        [EnumMember]
        NODE,
        [EnumMember]
        Necessary,
        [EnumMember]
        NodeAvialable,
        [EnumMember]
        NodeDueDate,
        [EnumMember]
        OBJECT,
        [EnumMember]
        Predictive,
        [EnumMember]
        Process,
        [EnumMember]
        ReferencedAssociation,
        [EnumMember]
        Referral,
        [EnumMember]
        RelativeToMileStone,
        [EnumMember]
        Usage,
        [EnumMember]
        node,
        [EnumMember]
        variable,
        [EnumMember]
        manual,
    }
}
