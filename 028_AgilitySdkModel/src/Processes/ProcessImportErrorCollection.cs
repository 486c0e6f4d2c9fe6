/*
 * Gives a list of ProcessImportError items its own data contract name, pairing each with the core
 * ProcessImportError for conversion by the generic base.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Processes;

namespace Agility.Sdk.Model.Processes
{
    [CollectionDataContract(Name = "ProcessImportErrorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessImportErrorCollection : BaseCollection<ProcessImportError, DalsaTix.Core.Model.Processes.ProcessImportError>
    {
    }
}
