using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// The BarcodeTypeCollection is a List of short which represents the
    /// possible types of barcodes, such as for example, QR code, 1D code, etc.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [CollectionDataContract(Name = "BarcodeTypeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodeTypeCollection : System.Collections.Generic.List<Int16>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BarcodeTypeCollection()
        {
        }
    }
}
