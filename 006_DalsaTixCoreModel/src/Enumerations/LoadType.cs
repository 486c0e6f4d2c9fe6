/*
 * What part of a form to load: EntireForm 0 and ContentOnly 1, then explicit values 2 to 5.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum LoadType
    {
        [EnumMember]
        EntireForm,
        [EnumMember]
        ContentOnly,
        [EnumMember] Initialized = 2,
        [EnumMember] OnDemand = 3,
        [EnumMember] Page = 4,
        [EnumMember] menu = 5,
    }
}
