
/*
 * Typed BaseCollection of DocumentType items, with no members of its own.
 */
namespace DalsaTix.Core.Model.CaptureSolutions
{
    public class DocumentTypeCollection : BaseCollection<DocumentType>
    {
		
    }
}
