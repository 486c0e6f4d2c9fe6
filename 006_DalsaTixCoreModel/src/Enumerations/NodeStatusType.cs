namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Status of a resource node (AW_RESOURCE.STATUS).
    /// </summary>
    [DataContract]
    public enum NodeStatusType
    {
        [EnumMember]
        Active = 0,

        [EnumMember]
        Inactive = 1,
    }
}
