/*
 * Kinds of AI search with fixed numbers; None is 3, and no member takes 2.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;
    [DataContract]
    public enum AISearchType
    {
        [EnumMember]
        GenerativeAI = 0,
        [EnumMember]
        AIRag = 1,
        [EnumMember]
        None = 3,
    }
}
