namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Status of a process skin template (its BUSINESS_PROCESS.STATUS, a ProcessStatusType number).
    /// </summary>
    [DataContract]
    public enum SkinTemplateStatus
    {
        [EnumMember]
        Draft = 0,

        [EnumMember]
        Published = (int)ProcessStatusType.Released,
    }
}
