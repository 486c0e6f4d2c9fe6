/*
 * Shared OCR constants: upload size limits in bytes, accepted MIME types and generated file names
 * for multipart uploads, multipart header parts, storage identifiers, telemetry event and metric
 * names, and page volume allocation bounds. ConvertBytesToMegabytes is the only method and turns a
 * byte count into whole megabytes.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Common.Constants
{
    public static class OCRConstants
    {
        public const int MaxFileSize = 209715200; // 200 MB
        public const int MaxFileSizeSync = 10485760; // 10 MB
        public const string ProcessId = "82B8904B6EF3518E2DA33E4A78D28265";
        [SuppressMessage("Microsoft.Security", "CA2105:ArrayFieldsShouldNotBeReadOnly", Justification = "These are constants")]
        public static readonly string[] MimeTypes = { TiffMimeType, JpegMimeType, PngMimeType, PdfMimeType };

        public const string PrefixPerfImage = "PerfImg_";
        public const string PrefixGenPdf = "GenPdf_";
        public const string BlobStorageContainerName = "cloudocrdocuments";

        /// <summary>
        /// Divides in float and lets Convert.ToInt32 round to nearest with ties to even: 1572864
        /// bytes is 1.5, giving 2; 2621440 bytes is 2.5, also giving 2; 524288 bytes is 0.5, giving
        /// 0. A result beyond int range throws OverflowException.
        /// </summary>
        public static int ConvertBytesToMegabytes(long bytes)
        {
            return Convert.ToInt32(bytes / 1024f / 1024f);
        }

        // Mime Types for uploading with MIME multipart.
        public const string JpegMimeType = "image/jpeg";
        public const string PngMimeType = "image/png";
        public const string TiffMimeType = "image/tiff";
        public const string PdfMimeType = "application/pdf";

        //Document Names for uploading with MIME multipart
        public const string PdfFileName = "generated.pdf";
        public const string JpegFileName = "generatedImage.jpeg";
        public const string PngFileName = "generatedImage.png";
        public const string TiffFileName = "generatedImage.tiff";

        //MimeHeader
        public const string Attachment = "attachment";
        public const string Binary = "binary";
        public const string BoundaryForMultipart = "7D38687CDEB947DBBCD6BD87E29381AC";
        public const string Subtype = "mixed";

        // This is the id of the Azure blob storage in the Capture MDM DB
        public const short AzureBlobStorageId = 1;

        // License Volume Overused
        public const string ApiKeyMetric = "ApiKey";

        // Input document size metrics
        public const string InputDocSizeEventName = "Input document size";
        public const string SizeInMBMetric = "SizeInMB";

        // OCR License Volume Overused
        public const string LicenseVolumeOverusedEventName = "Overused page volume allocation";
        public const string VolumeOverusedMetric = "VolumeOverused";

        // OCR outstanding tasks to be processed
        public const string OutstandingOcrTasksToProcessEventName = "Outstanding ocr tasks to be processed";
        public const string OutstandingOcrTasksToProcessMetric = "OutstandingOcrTasksToProcess";

        /// <summary>
        /// 1048576 bytes, the same factor ConvertBytesToMegabytes divides by and the unit behind
        /// MaxFileSize and MaxFileSizeSync.
        /// </summary>
        public const int OneMB = 1024 * 1024;

        //OCR License Page Volume Allocation
        public const long MaxPageVolumeAllocation = 999999999999999999;
        /// <summary>
        /// Lower bound paired with MaxPageVolumeAllocation, whose value still fits within a long.
        /// </summary>
        public const long MinPageVolumeAllocation = 1;
        public const string PageVolumeAllocationKey = "customerLicenseDetailsBase.PageVolumeAllocation";
        public const string PageVolumeAllocation = "pageVolumeAllocation";
    }
}
