
/*
 * Typed BaseCollection of DocumentField items, with no members of its own.
 */
namespace DalsaTix.Core.Model.CaptureSolutions
{
    public class DocumentFieldCollection : BaseCollection<DocumentField>
    {
    }
}
