using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    /// <summary>
    /// This is a collection of MessagePrompt objects
    /// </summary>
    [CollectionDataContract]
    public class MessagePromptCollection : BaseCollection<MessagePrompt>
    {
    }
}
