/*
 * Mail providers for an import channel, numbered implicitly from 0. Other is 3 and not last, so
 * the two members after it are 4 and 5.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    public enum ImportChannelProvider
    {
        [EnumMember]
        Gmail,
        [EnumMember]
        Microsoft365,
        [EnumMember]
        Outlookcom,
        [EnumMember]
        Other,
        [EnumMember]
        MicrosoftExchange,
        [EnumMember]
        Office365Email,
    }
}
