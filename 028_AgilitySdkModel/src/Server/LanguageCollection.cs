/*
 * Serializable list of SDK Language items, typed by BaseCollection against the core-model Language
 * so it can be converted.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LanguageCollection")]
    public class LanguageCollection : BaseCollection<Language, DalsaTix.Core.Model.Server.Language>
    {
    }
}
