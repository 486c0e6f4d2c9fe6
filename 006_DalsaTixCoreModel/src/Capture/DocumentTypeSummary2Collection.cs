using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class is a summary level collection of the DocumentTypeSummary2 class and represents a DocumentType optimized for light payloads.
    /// </summary>
    [CollectionDataContract]
    public class DocumentTypeSummary2Collection : BaseCollection<DocumentTypeSummary2>
    {
    }
}
