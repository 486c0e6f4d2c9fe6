/*
 * Lists template statuses, numbered implicitly from Published at 0 to InDevelopment at 3.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum CCMDocumentTemplateStatus
    {
        [EnumMember]
        Published,

        [EnumMember]
        Current,

        [EnumMember]
        Accepted,
        [EnumMember]
        InDevelopment,
    }
}
