using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Export
{
    /// <summary>
    /// Collection of Export Connector Mapping objects.
    /// </summary>
    [CollectionDataContract(Name = "ExportConnectorMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorMappingCollection : BaseCollection<ExportConnectorMapping, DalsaTix.Core.Model.Capture.Export.ExportConnectorMapping>
    {
        /// <summary>
        /// Creates new Export Connector Mapping objects.
        /// </summary>
        public ExportConnectorMappingCollection()
        {
        }
    }
}
