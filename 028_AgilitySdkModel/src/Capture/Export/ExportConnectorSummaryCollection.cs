/*
 * Typed collection of export connector summaries, pairing each SDK summary with its core model
 * type for conversion under a named collection contract.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Export;

namespace Agility.Sdk.Model.Capture.Export
{

    [CollectionDataContract(Name = "ExportConnectorSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorSummaryCollection : BaseCollection<ExportConnectorSummary, DalsaTix.Core.Model.Capture.Export.ExportConnectorSummary>
    {

    }
}
