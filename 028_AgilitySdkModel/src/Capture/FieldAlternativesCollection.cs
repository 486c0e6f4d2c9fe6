using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// The FieldAlternativesCollection class holds many FieldAlternatives objects
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "FieldAlternativesCollection")]
    public class FieldAlternativesCollection : BaseCollection<FieldAlternatives, DalsaTix.Core.Model.Capture.FieldAlternatives>
    {
    }
}
