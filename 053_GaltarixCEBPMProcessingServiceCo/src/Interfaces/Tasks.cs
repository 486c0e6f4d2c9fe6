using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities.CaptureActivities;

namespace Galtarix.CEBPM.ProcessingService.Interfaces
{
    /// <summary>Asks for the bar codes and patch codes of one image file.</summary>
    [DataContract]
    public class BarcodeDetectionTask
    {
        public BarcodeDetectionTask()
        {
            BarcodeTypes = new List<BarcodeType>();
        }

        [DataMember]
        public string FilePath { get; set; }

        /// <summary>The image itself, where the caller sends it rather than a path; its bytes travel as Data.</summary>
        public Stream Data { get; set; }

        [DataMember(Name = "Data")]
        private byte[] DataBytes
        {
            get { var bytes = new MemoryStream(); Data?.CopyTo(bytes); return Data == null ? null : bytes.ToArray(); }
            set { Data = value == null ? null : new MemoryStream(value); }
        }

        [DataMember]
        public bool DetectPatchcode { get; set; }

        [DataMember]
        public List<BarcodeType> BarcodeTypes { get; set; }

        [DataMember]
        public bool ValidateBarcodeChecksum { get; set; }

        [DataMember]
        public int InputPageHorizontalResolution { get; set; }

        [DataMember]
        public int InputPageVerticalResolution { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "File: {0}, patch codes: {1}, bar codes: {2}, validate checksum: {3}, resolution: {4}x{5}",
                FilePath, DetectPatchcode, string.Join(",", BarcodeTypes ?? new List<BarcodeType>()),
                ValidateBarcodeChecksum, InputPageHorizontalResolution, InputPageVerticalResolution);
        }
    }

    /// <summary>Asks for an image or a document to be enhanced (and split into page images).</summary>
    [DataContract]
    public class EnhanceImageTask
    {
        public EnhanceImageTask()
        {
            BarcodeTypes = new List<BarcodeType>();
        }

        [DataMember]
        public string FilePath { get; set; }

        /// <summary>The document itself, where the caller sends it rather than a path; its bytes travel as Data.</summary>
        public Stream Data { get; set; }

        [DataMember(Name = "Data")]
        private byte[] DataBytes
        {
            get { var bytes = new MemoryStream(); Data?.CopyTo(bytes); return Data == null ? null : bytes.ToArray(); }
            set { Data = value == null ? null : new MemoryStream(value); }
        }

        [DataMember]
        public ProcessingDataType DataType { get; set; }

        [DataMember]
        public ImageEnhancementType EnhancementType { get; set; }

        /// <summary>The enhancement profile as XML; null for none.</summary>
        [DataMember]
        public string EnhancementProfile { get; set; }

        [DataMember]
        public bool DetectPatchcode { get; set; }

        [DataMember]
        public List<BarcodeType> BarcodeTypes { get; set; }

        [DataMember]
        public bool ValidateBarcodeChecksum { get; set; }

        [DataMember]
        public int InputPageHorizontalResolution { get; set; }

        [DataMember]
        public int InputPageVerticalResolution { get; set; }

        [DataMember]
        public PdfTextExtractionMode PdfTextExtractionMode { get; set; }

        [DataMember]
        public string PdfTextWordSeparationChars { get; set; }

        [DataMember]
        public long PdfTextExtractionMaxNumberOfPages { get; set; }

        [DataMember]
        public List<string> Passwords { get; set; }

        [DataMember]
        public bool SavePagePdfData { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "File: {0}, data type: {1}, enhancement: {2}, patch codes: {3}, bar codes: {4}, PDF text: {5}",
                FilePath, DataType, EnhancementType, DetectPatchcode,
                string.Join(",", BarcodeTypes ?? new List<BarcodeType>()), PdfTextExtractionMode);
        }
    }

    /// <summary>Asks for the quality of one image to be checked against the activity's thresholds.</summary>
    [DataContract]
    public class ImageQualityTask
    {
        [DataMember]
        public string Filepath { get; set; }

        [DataMember]
        public ImageQualityAnalysisActivitySettings ImageQualityAnalysisActivitySettings { get; set; }
    }
}
