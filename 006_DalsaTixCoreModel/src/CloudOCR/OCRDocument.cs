using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// OCRDocument.
    /// </summary>
    [DataContract]
    public class OCRDocument
    {
        /// <summary>
        /// Pages.
        /// </summary>
        [DataMember]
        public PageCollection Pages { get; set; }
        /// <summary>
        /// ReturnedPerfectedImage.
        /// </summary>
        [DataMember]
        public BinaryData ReturnedPerfectedImage { get; set; }
        /// <summary>
        /// ReturnedGeneratedPDF.
        /// </summary>
        [DataMember]
        public BinaryData ReturnedGeneratedPDF { get; set; }
        /// <summary>
        /// ReturnedGeneratedPdfBlobId.
        /// </summary>
        [DataMember]
        public string ReturnedGeneratedPdfBlobId { get; set; }
        /// <summary>
        /// ReturnedPerfectedImageBlobId.
        /// </summary>
        [DataMember]
        public string ReturnedPerfectedImageBlobId { get; set; }
        /// <summary>
        /// ReturnOcrData.
        /// </summary>
        [DataMember]
        public bool ReturnOcrData { get; set; }
        /// <summary>
        /// PerfectedImageMimeType
        /// </summary>
        [DataMember]
        public string PerfectedImageMimeType { get; set; }
    }
}
