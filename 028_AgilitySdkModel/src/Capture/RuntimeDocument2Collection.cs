namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.RuntimeDocumentCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "RuntimeDocument2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeDocument2Collection : BaseCollection<Agility.Sdk.Model.Capture.RuntimeDocument2, DalsaTix.Core.Model.Capture.RuntimeDocument>
    {
    }
}
