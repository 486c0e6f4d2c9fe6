using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Holds a collection of CaptureAnnotation
    /// </summary>
    [CollectionDataContract]
    public class CaptureAnnotationCollection : BaseCollection<CaptureAnnotation>
    {
        /// <summary>
        /// Empty constructor needed for collection data contract deserialization.
        /// </summary>
        public CaptureAnnotationCollection()
        {
        }
    }
}
