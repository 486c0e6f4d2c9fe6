using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Wrapper around a collection of FieldAlternatives
    /// </summary>
    [CollectionDataContract(
        Name = "FieldAlternative2Collection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldAlternative2Collection : BaseCollection<FieldAlternative2, DalsaTix.Core.Model.Capture.FieldAlternative>
    {
    }
}
