/*
 * Gives a list of ImportErrorsInfo items its own data contract name; ProcessImportError converts
 * it through the inherited ConvertCollectionToCoreModel and ConvertFromCoreModel.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Processes;

namespace Agility.Sdk.Model.Processes
{
    [CollectionDataContract(Name = "ImportErrorsInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportErrorsInfoCollection : BaseCollection<ImportErrorsInfo, DalsaTix.Core.Model.Processes.ImportErrorsInfo>
    {

    }
}
