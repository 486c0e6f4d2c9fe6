/*
 * Collection of ExportConnector descriptions, sent as a data contract collection.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Export;

namespace DalsaTix.Core.Model.Capture.Export
{
    [CollectionDataContract]
    public class ExportConnectorInfoCollection : BaseCollection<ExportConnector>
    {
        public ExportConnectorInfoCollection() { }
    }
}
