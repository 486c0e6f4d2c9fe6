namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a collection of AI Temperature
    /// </summary>
    [CollectionDataContract]
    public class AITemperatureCollection : BaseCollection<AITemperature>
    {
    }
}
