using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Scripting
{
    // @@PROTOGEN Collection<ScriptingLanguage>
    /// <summary>
    /// A collection of ScriptingLanguage
    /// </summary>
    [Serializable]
    [CollectionDataContract(Name = "ArrayOfScriptingLanguage", Namespace = Constants.Namespaces.Entities)]
    public class ScriptingLanguageCollection : BaseCollection<ScriptingLanguage>
    {
    }
}
