/*
 * Typed collection of CaptureDocument items, adding no members to BaseCollection.
 */
namespace DalsaTix.Core.Model.CaptureSolutions
{
    public class CaptureDocumentCollection : BaseCollection<CaptureDocument>
    {
    }
}
