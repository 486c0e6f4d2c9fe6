namespace DalsaTix.Common.Constants
{
    /// <summary>
    /// Constants related to ExtractDocument in Rest Service
    /// </summary>
    public static class ExtractConstants
    {
        /// <summary>
        /// If-Match-1 header name.
        /// </summary>
        public const string CloudExtractHeaderIfMatchOne = "If-Match-1";

        /// <summary>
        /// If-Match-2 header name.
        /// </summary>
        public const string CloudExtractHeaderIfMatchTwo = "If-Match-2";

        /// <summary>
        /// Cloud Extract process identifier.
        /// </summary>
        public const string CloudExtractProcessId = "3E693E65113AE38A16FAA840A7D02401";

        /// <summary>
        /// Cloud Extract classification group identifier.
        /// </summary>
        public const string CloudExtractClassificationGroupId = "1A95D1439EC27A37086BFD14DC6BCF06";

        /// <summary>
        /// Cloud Extract document libraries category identifier.
        /// </summary>
        public const string CloudExtractDocumentLibrariesCategoryId = "255F970A8320498B9B8EED08B316F01A";

        /// <summary>
        /// The unique boundary string to be used as a separator for form data elements in request(multipart) for Cloud Extract Service.
        /// </summary>
        public const string CloudExtractBoundaryForMultipart = "FD21058E60F149828DE546386474CAD7";

        /// <summary>
        /// The form name for part of request identifying WhatToExtract, DocumentLibrary and ClassifyDocument data
        /// </summary>
        public const string ExtractDocumentInputDataFormDataName = "ExtractDocumentInputData";

        /// <summary>
        /// The form name for part of request identifying Page level data
        /// </summary>
        public const string PageArrayFormDataName = "Page";
        
        /// <summary>
        /// The file name extension for the file in request identifying image
        /// </summary>
        public const string PageImageFileFormDataName = ".ImageFile";
        
        /// <summary>
        /// The file name extension for the file in request identifying OCR data
        /// </summary>
        public const string PageOCRDataFormDataName = ".OCRData";
        
        /// <summary>
        /// The name for files part of request.
        /// </summary>
        public const string PageImageFileNameFormat = "Page_{0}{1}";

        /// <summary>
        /// The maximum number of files allowed by HTTP.SYS
        /// </summary>
        public const int MaxFilesCount = 100;

        /// <summary>
        /// The file name identifying that file contains a stop request for Extract Document activity
        /// </summary>
        public const string StopFileName = "/Stop.txt";

        /// <summary>
        /// The url for Rest service operation to generate secret for Version 1
        /// </summary>
        public const string GenerateSecretUrlForVersionOne = "services/sdk/extract/v1/generateSecret";

        /// <summary>
        /// Supported pdf file type.
        /// </summary>
        public const string PdfFileType = ".pdf";

        /// <summary>
        /// Supported jpeg file type.
        /// </summary>
        public const string JpegFileType = ".jpeg";

        /// <summary>
        /// Supported png file type.
        /// </summary>
        public const string PngFileType = ".png";

        /// <summary>
        /// Supported tiff file type.
        /// </summary>
        public const string TiffFileType = ".tiff";
    }
}
