using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CloudExtract
{
    /// <summary>
    /// PageOcrData.
    /// </summary>
    [DataContract]
    public class PageOCRData
    {
        /// <summary>
        /// ImageData.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
            Justification = "Array of bytes is acceptable here")]
        [DataMember]
        public byte[] ImageData { get; set; }
        /// <summary>
        /// OCRData.
        /// </summary>
        [DataMember]
        public string OCRData { get; set; }
        /// <summary>
        /// MimeType.
        /// </summary>
        [DataMember]
        public string MimeType { get; set; }
        /// <summary>
        /// FileName.
        /// </summary>
        [DataMember]
        public string FileName { get; set; }
    }
}
