using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Wrapper around a collection of FieldAlternatives2
    /// </summary>
    [CollectionDataContract(
        Name = "FieldAlternatives2Collection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldAlternatives2Collection : BaseCollection<FieldAlternatives2, DalsaTix.Core.Model.Capture.FieldAlternatives>
    {        
    }
}
