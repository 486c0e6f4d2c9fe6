namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a collection of RuntimeField objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RuntimeFieldCollection")]
    public class RuntimeFieldCollection : BaseCollection<
        RuntimeField,
        DalsaTix.Core.Model.Capture.RuntimeField>
    {
    }
}
