/*
 * Typed, DataContract-serializable collection of AIProviderIdentity items.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [CollectionDataContract]
    public class AIProviderIdentityCollection : BaseCollection<AIProviderIdentity>
    {
    }
}
