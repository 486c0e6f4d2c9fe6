/*
 * DataContract filter with an optional provider type; null means no type was given.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class AIProviderFilter
    {
        [DataMember]
        public AIProviderType? AIProviderType { get; set; }
    }
}
