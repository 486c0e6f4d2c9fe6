/*
 * Typed, DataContract-serializable list of the content parts held in
 * AIImageGuidancePromptMessage.Content.
 */
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class AIImageGuidancePromptMessageContentCollection : BaseCollection<AIImageGuidancePromptMessageContent>
    {
    }
}
