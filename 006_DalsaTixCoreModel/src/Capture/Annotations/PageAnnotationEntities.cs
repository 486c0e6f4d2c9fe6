using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// The annotation entities the document services keep for one page of a document.
    /// </summary>
    [DataContract]
    public class PageAnnotationEntities
    {
    }
}
