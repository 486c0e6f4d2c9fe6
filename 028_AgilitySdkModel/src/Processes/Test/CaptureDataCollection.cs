namespace Agility.Sdk.Model.Processes.Test
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Test.CaptureDataCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CaptureDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureDataCollection : BaseCollection<Agility.Sdk.Model.Processes.Test.CaptureData, DalsaTix.Core.Model.Processes.Test.CaptureData>
    {
    }
}
