/*
 * Declares the serializable collection of AITemperature items whose base supplies the collection
 * conversions used by the provider settings classes.
 */
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [CollectionDataContract(Name = "AITemperatureCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AITemperatureCollection : BaseCollection<AITemperature, DalsaTix.Core.Model.Integration.GenerativeAI.AITemperature>
    {
    }
}
