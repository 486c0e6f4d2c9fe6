/*
 * Data-contract password forms, text (0) or digest (1), serialized by member name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum PasswordType
    {
        [EnumMember]
        PasswordText,
        [EnumMember]
        PasswordDigest
    }
}
