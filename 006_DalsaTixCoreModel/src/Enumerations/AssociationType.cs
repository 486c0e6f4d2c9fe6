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
        Activity,
        ActivityVariable,
        Actual,
        Associated,
        BusinessProcess,
        Data,
        DirectlyAssociated,
        DynamicDueDateBased,
        ForwardAssociation,
        Literal,
        NODE,
        Necessary,
        NodeAvialable,
        NodeDueDate,
        OBJECT,
        Predictive,
        Process,
        ReferencedAssociation,
        Referral,
        RelativeToMileStone,
        Usage,
        node,
        variable,
        manual,
    }
}
