/*
 * Where an integration runs, numbered implicitly: Online = 0, OnPremise = 1, CloudBased = 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IntegrationEnvironmentType
    {
        [EnumMember]
        Online,
        [EnumMember]
        OnPremise,
        [EnumMember]
        CloudBased
    }
}
