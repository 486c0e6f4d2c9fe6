/*
 * SSL setting for email import: Always is 0, Never 1 and Negotiate 2, so an unset value means
 * Always.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    public enum EmailImportSettingsSSLType
    {
        [EnumMember]
        Always = 0,
        [EnumMember]
        Never = 1,
        [EnumMember]
        Negotiate = 2
    }
}
