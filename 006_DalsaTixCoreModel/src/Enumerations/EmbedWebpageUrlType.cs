/*
 * Source of an embedded webpage URL: Internal 0, External 1 or Dynamic 2, with Internal as the
 * default.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum EmbedWebpageUrlType
    {
        [EnumMember]
        Internal = 0,
        [EnumMember]
        External = 1, 
        [EnumMember]
        Dynamic = 2,
    }
}
