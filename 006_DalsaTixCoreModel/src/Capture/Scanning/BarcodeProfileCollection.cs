/*
 * Declares a BaseCollection of BarcodeProfile items, marked as a collection data contract, with no
 * members of its own.
 */
#region Using Directives...

using System.Runtime.Serialization;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Scanning
{
    [CollectionDataContract]
    public class BarcodeProfileCollection : BaseCollection<BarcodeProfile>
    {
    }
}
