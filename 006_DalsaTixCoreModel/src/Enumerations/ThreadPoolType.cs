/*
 * Thread pool kinds numbered 0 to 2; AutomaticActivity is 0 and so the default value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ThreadPoolType
    {
        [EnumMember]
        AutomaticActivity = 0,
        [EnumMember]
        TransformationServer = 1,
        [EnumMember]
        IntegrationServer = 2
    }
}
