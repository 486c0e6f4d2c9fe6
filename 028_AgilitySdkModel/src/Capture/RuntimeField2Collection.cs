namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.RuntimeField2Collection"/>.
    /// </summary>
    [CollectionDataContract(Name = "RuntimeField2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeField2Collection : BaseCollection<Agility.Sdk.Model.Capture.RuntimeField2, DalsaTix.Core.Model.Capture.RuntimeField2>
    {
    }
}
