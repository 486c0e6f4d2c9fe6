using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    /// <summary>
    /// This is a collection of MessagePromptContent objects
    /// </summary>
    [CollectionDataContract]
    public class MessagePromptContentCollection : BaseCollection<MessagePromptContent>
    {
    }
}
