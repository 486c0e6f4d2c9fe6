/*
 * Gives a list of ImportWarningsInfo items its own data contract name; ProcessImportError fills
 * and converts it through the inherited collection conversion methods.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Processes;

namespace Agility.Sdk.Model.Processes
{
    [CollectionDataContract(Name = "ImportWarningsInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportWarningsInfoCollection : BaseCollection<ImportWarningsInfo, DalsaTix.Core.Model.Processes.ImportWarningsInfo>
    {

    }
}
