/*
 * Typed collection of BarcodeField items, marked for data-contract serialization as a collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    [CollectionDataContract]
    public class BarcodeFieldCollection : BaseCollection<BarcodeField>
    {
    }
}
