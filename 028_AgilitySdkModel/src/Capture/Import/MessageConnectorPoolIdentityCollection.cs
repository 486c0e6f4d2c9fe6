namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "MessageConnectorPoolIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MessageConnectorPoolIdentityCollection : BaseCollection<Agility.Sdk.Model.Capture.Import.MessageConnectorPoolIdentity, DalsaTix.Core.Model.Capture.Import.MessageConnectorPoolIdentity>
    {
    }
}
