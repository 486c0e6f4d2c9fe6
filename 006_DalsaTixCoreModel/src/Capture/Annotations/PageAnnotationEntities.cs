using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// The annotation entities the document services keep for one page of a document.
    /// </summary>
    [DataContract]
    public class PageAnnotationEntities
    {
        [DataMember]
        public IReadOnlyList<Annotate.BaseAnnotation> Annotations { get; set; }

        [DataMember]
        public IReadOnlyList<StickyNote> StickyNotes { get; set; }

        [DataMember]
        public IReadOnlyList<PageMask> Masks { get; set; }
    }
}
