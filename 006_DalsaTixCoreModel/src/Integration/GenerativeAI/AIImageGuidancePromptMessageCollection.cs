/*
 * Typed, DataContract-serializable list of AIImageGuidancePromptMessage items.
 */
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class AIImageGuidancePromptMessageCollection : BaseCollection<AIImageGuidancePromptMessage>
    {
    }
}
