
/*
 * Typed BaseCollection of PredefinedDocumentType items, with no members of its own.
 */
namespace DalsaTix.Core.Model.CaptureSolutions
{
    public class PredefinedDocumentTypeCollection : BaseCollection<PredefinedDocumentType>
    {
    }
}
