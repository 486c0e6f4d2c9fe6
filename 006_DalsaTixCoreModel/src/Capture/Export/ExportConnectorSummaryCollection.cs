/*
 * Data contract collection of ExportConnectorSummary items, with no members of its own.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Export
{
    [CollectionDataContract]
    public class ExportConnectorSummaryCollection : BaseCollection<ExportConnectorSummary>
    { 
    }
}
