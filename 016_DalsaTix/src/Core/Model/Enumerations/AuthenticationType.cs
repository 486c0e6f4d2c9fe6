/*
 * Authentication modes numbered 0 to 3 in hex literals; DataContract serialization writes the
 * member name, not the number.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;
    [DataContract]
    public enum AuthenticationType
    {
        [EnumMember]
        CustomCredentials = 0x0,
        [EnumMember]
        Basic = 0x1,
        [EnumMember]
        Ntlm = 0x2,
        [EnumMember]
        WSSecurity = 0x3,

    }
}
