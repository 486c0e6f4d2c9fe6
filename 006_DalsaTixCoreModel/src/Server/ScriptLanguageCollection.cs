/*
 * Serializable list of ScriptLanguage items that adds nothing to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class ScriptLanguageCollection : BaseCollection<ScriptLanguage>
    {
    }
}
