using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// OCRDocumentConfig.
    /// </summary>
    [DataContract]
    public class OCRDocumentConfig
    {
        /// <summary>
        /// ApiKey to be used for OCR processing.
        /// </summary>
        [DataMember]
        public string ApiKey { get; set; }
        /// <summary>
        /// CLMSID of the image so the image can be saved to correct filename.
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }
        /// <summary>
        /// Language of the Documents.
        /// </summary>
        [DataMember]
        public string Language { get; set; }
        /// <summary>
        /// MimeType of the image being submitted.
        /// </summary>
        [DataMember]
        public string MimeType { get; set; }
        /// <summary>
        /// Whether PDF should be created by OCR.
        /// </summary>
        [DataMember]
        public bool CreatePdf { get; set; }
        /// <summary>
        /// Update also require the oldMode when resending with header OCRMode as New.
        /// </summary>
        [DataMember]
        public OCRMode OCRMode { get; set; }
        /// <summary>
        /// Whether image perfection is requested.
        /// </summary>
        [DataMember]
        public bool ImagePerfection { get; set; }
        /// <summary>
        /// Whether a perfected image should be produced.
        /// </summary>
        [DataMember]
        public bool CreatePerfectedImage { get; set; }
        /// <summary>
        /// Whether orientation detection should be run.
        /// </summary>
        [DataMember]
        public bool OrientationDetection { get; set; }
        /// <summary>
        /// Whether OCR data should be returned with the result.
        /// </summary>
        [DataMember]
        public bool ReturnOCRData { get; set; }

        /// <summary>
        /// ToString for OCRDocumentConfig.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Invariant culture keeps booleans and enum names formatted the same on every server
            // locale. The output masks ApiKey, and each field is placed on its
            // own line between line breaks.
            return string.Format(CultureInfo.InvariantCulture, "\r\nApiKey = {0},\r\nDocumentId = {1},\r\nLanguage = {2},\r\nMimeType = {3},\r\nCreatePdf = {4},\r\nOCRMode = {5},\r\nImagePerfection = {6},\r\nCreatePerfectedImage = {7},\r\nOrientationDetection = {8},\r\nReturnOCRData = {9}\r\n",
                string.IsNullOrEmpty(ApiKey) ? ApiKey : "****", DocumentId, Language, MimeType, CreatePdf, OCRMode, ImagePerfection, CreatePerfectedImage, OrientationDetection, ReturnOCRData
                );
        }
    }
}
