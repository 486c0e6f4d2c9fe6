namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This class represents a collection of MessageConnectorPool objects
    /// </summary>
    [CollectionDataContract(Name = "MessageConnectorPoolCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class MessageConnectorPoolCollection : BaseCollection<MessageConnectorPool, DalsaTix.Core.Model.Capture.Import.MessageConnectorPool>
    {
    }
}
