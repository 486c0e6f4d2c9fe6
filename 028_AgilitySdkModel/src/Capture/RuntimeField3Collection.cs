namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.RuntimeFieldCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "RuntimeField3Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeField3Collection : BaseCollection<Agility.Sdk.Model.Capture.RuntimeField3, DalsaTix.Core.Model.Capture.RuntimeField>
    {
    }
}
