/*
 * Serializes a list of ImportProcessData items under its own collection contract name, pairing
 * each with the core ImportProcessData type through the generic base.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Processes;

namespace Agility.Sdk.Model.Processes
{
    [CollectionDataContract(Name = "ImportProcessDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportProcessDataCollection : BaseCollection<ImportProcessData, DalsaTix.Core.Model.Processes.ImportProcessData>
    {

    }
}
