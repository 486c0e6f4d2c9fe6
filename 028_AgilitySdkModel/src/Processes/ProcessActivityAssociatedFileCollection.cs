/*
 * Serializes a list of ProcessActivityAssociatedFile items under its own collection contract name,
 * pairing each with the core type so the generic base can convert between them.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Processes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Processes
{
    [CollectionDataContract(Name = "ProcessActivityAssociatedFileCollection ", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivityAssociatedFileCollection : BaseCollection<ProcessActivityAssociatedFile, DalsaTix.Core.Model.Processes.ProcessActivityAssociatedFile>
    {
    }

}
