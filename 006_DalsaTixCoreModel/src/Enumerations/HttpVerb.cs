/*
 * HTTP methods numbered 0 to 3. Each upper-case name is an alias with the same value as its
 * mixed-case twin, so GET == Get holds.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum HttpVerb
    {
        [EnumMember]
        Get = 0,
        [EnumMember]
        Post = 1,
        [EnumMember]
        Put = 2,
        [EnumMember]
        Delete = 3,
        [EnumMember]
        DELETE = Delete,
        [EnumMember]
        GET = Get,
        [EnumMember]
        POST = Post,
        [EnumMember]
        PUT = Put,
    }
}
