/*
 * Chooses a generative AI classification mode: GenerativeAIClsNotUsed is 0 and the default,
 * ContentClsFirstPages is 1 and Disabled is 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    public enum GenerativeAIClassificationType
    {
        [EnumMember]
        GenerativeAIClsNotUsed = 0,
        [EnumMember]
        ContentClsFirstPages,
        // Members the repositories (017, 037, 054) name.
        Disabled = 2,
    }
}
