namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Design time types of .NET nodes added by plugins (node types of their own stand in
    /// NodeType; plugin types numbered 10001 and above are validated as plain .NET nodes).
    /// </summary>
    public enum PluginDesignTime
    {
        /// <summary>
        /// Complex variable node (the node type's value)
        /// </summary>
        JobComplexVariablesNode = (int)NodeType.ComplexVariable,

        /// <summary>
        /// Data backbone node in automatic mode
        /// </summary>
        DataBackBoneAutomaticMode = 9998,

        /// <summary>
        /// HADR node
        /// </summary>
        HADRNode = 9999,

        /// <summary>
        /// Webhook node
        /// </summary>
        WebhookNode = 10000
    }
}
