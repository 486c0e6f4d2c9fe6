/*
 * Typed collection of export connector process mappings, pairing each SDK mapping with its core
 * model type for conversion under a named collection contract.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Export;

namespace Agility.Sdk.Model.Capture.Export
{
    [CollectionDataContract(Name = "ExportConnectorProcessMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorProcessMappingCollection : BaseCollection<Capture.Export.ExportConnectorProcessMapping, DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMapping>
    {

    }
}
