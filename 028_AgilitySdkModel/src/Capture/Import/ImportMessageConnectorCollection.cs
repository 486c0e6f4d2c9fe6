using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Import
{
    /// <summary>
    /// This class represents a collection of ImportMessageConnector objects
    /// </summary>
    [CollectionDataContract(Name = "ImportMessageConnectorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportMessageConnectorCollection : BaseCollection<ImportMessageConnector, DalsaTix.Core.Model.Capture.Import.ImportMessageConnector>
    {
    }
}
