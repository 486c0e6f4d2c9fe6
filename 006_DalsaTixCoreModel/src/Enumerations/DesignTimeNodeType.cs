namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Design-time kinds of process nodes that exist only in the designer and have no node type of
    /// their own at run time. Their values lie outside the node type values.
    /// </summary>
    [DataContract]
    public enum DesignTimeNodeType
    {
        [EnumMember]
        ExternalScriptTask = 1001,
        [EnumMember]
        SoftwareTask = 1002,
        [EnumMember]
        ManualSoftwareTask = 1003,
        [EnumMember]
        MicroflowTask = 1004,
    }
}
