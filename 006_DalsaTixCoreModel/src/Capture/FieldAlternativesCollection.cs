using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class is a collection of FieldAlternatives objects
    /// </summary>
    [CollectionDataContract]
    public class FieldAlternativesCollection : BaseCollection<FieldAlternatives>
    {
    }
}
