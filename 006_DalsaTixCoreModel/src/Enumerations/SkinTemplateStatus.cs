namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Status of a process skin template (SKIN_TEMPLATE.STATUS).
    /// </summary>
    [DataContract]
    public enum SkinTemplateStatus
    {
        [EnumMember]
        Draft = 0,

        [EnumMember]
        Published = 1,
    }
}
