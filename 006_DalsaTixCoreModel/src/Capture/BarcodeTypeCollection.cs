using System.Runtime.Serialization;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Collection of barcode types
	/// </summary>
	[CollectionDataContract]
    public class BarcodeTypeCollection : List<short> 
    { 
    } 
}
