namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Bounds of the node types the system gives activities. Custom service activities take node
    /// types from CustomServiceCommon upwards (their custom service group's design-time type).
    /// </summary>
    [DataContract]
    public enum SystemActivityType
    {
        [EnumMember]
        CustomServiceCommon = 10001,
    }
}
