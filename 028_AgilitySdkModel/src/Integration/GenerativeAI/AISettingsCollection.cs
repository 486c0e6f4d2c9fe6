using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    /// <summary>
    /// Wire collection of AISettings; conversion to and from the core type is handled by
    /// BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "AISettingsCollection", Namespace = Constants.Namespace)]
    public class AISettingsCollection : BaseCollection<AISettings, Server.Core.Model.Integration.GenerativeAI.AISettings>
    {
    }
}
