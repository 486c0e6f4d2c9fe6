using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// The FieldAlternativeCollection class holds many FieldAlternative objects
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "FieldAlternativeCollection")]
    public class FieldAlternativeCollection : BaseCollection<FieldAlternative, DalsaTix.Core.Model.Capture.FieldAlternative>
    {
    }
}
