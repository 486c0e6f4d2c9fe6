/*
 * Typed collection of export connector entries, pairing each SDK connector with its core model
 * type for conversion under the ExportConnectorInfoCollection contract.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Export;

namespace Agility.Sdk.Model.Capture.Export
{
    [CollectionDataContract(Name = "ExportConnectorInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorInfoCollection : BaseCollection<ExportConnector, DalsaTix.Core.Model.Capture.Export.ExportConnector>
    {

    }
}
