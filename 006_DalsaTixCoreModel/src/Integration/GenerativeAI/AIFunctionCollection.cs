/*
 * Typed, DataContract-serializable list of AIFunction items handed to OpenAISeedInput.
 */
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;
    [CollectionDataContract]
    public class AIFunctionCollection : BaseCollection<AIFunction>
    {
    }
}
