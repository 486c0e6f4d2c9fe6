/*
 * Typed, DataContract-serializable list of AITools entries built by OpenAISeedInput.
 */
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class AIToolsCollection : BaseCollection<AITools>
    {
    }
}
