namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Design-time types of .NET activity nodes; the values are those of the matching NodeType
    /// members.
    /// </summary>
    public enum DotNetActivityDesignTimeType
    {
        BusinessRule = NodeType.BusinessRuleActivity,

        /// <summary>
        /// The first custom service type; every design-time type from here upward is a custom
        /// service.
        /// </summary>
        CustomService = NodeType.CustomServiceActivity,
    }
}
