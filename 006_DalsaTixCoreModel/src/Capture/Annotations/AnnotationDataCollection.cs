namespace DalsaTix.Core.Model.Capture.Annotations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This represents a collection of annotation data.
    /// </summary>
    [CollectionDataContract]
    public class AnnotationDataCollection : BaseCollection<AnnotationData>
    {
    }
}
