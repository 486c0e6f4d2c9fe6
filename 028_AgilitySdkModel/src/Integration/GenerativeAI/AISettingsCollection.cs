/*
 * Declares the serializable collection contract for AISettings, pairing the SDK item type with its
 * core-model counterpart through the generic base.
 */
using DalsaTix.Core.Model.Integration.GenerativeAI;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [CollectionDataContract(Name = "AISettingsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AISettingsCollection : BaseCollection<AISettings, DalsaTix.Core.Model.Integration.GenerativeAI.AISettings>
    {
    }
}
