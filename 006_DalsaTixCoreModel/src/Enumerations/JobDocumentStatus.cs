/*
 * Statuses of a job document, numbered implicitly from Received 0 to Unaccepted 6. Each
 * Description repeats the member name, so display text read through DescriptionAttribute matches
 * ToString; renaming a member without its Description would make them differ.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum JobDocumentStatus
    {
        [Description("Received")]
        [EnumMember]
        Received = 0,

        [Description("Waiting")]
        [EnumMember]
        Waiting,

        [Description("Validated")]
        [EnumMember]
        Validated,

        [Description("Verified")]
        [EnumMember]
        Verified,

        [Description("Rejected")]
        [EnumMember]
        Rejected,

        [Description("Accepted")]
        [EnumMember]
        Accepted,

        [Description("Unaccepted")]
        [EnumMember]
        Unaccepted
    }
}
