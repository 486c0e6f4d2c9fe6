using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    /// <summary>
    /// This is a collection of Tool objects
    /// </summary>
    [CollectionDataContract]
    public class ToolsCollection : BaseCollection<Tool>
    {

    }
}
