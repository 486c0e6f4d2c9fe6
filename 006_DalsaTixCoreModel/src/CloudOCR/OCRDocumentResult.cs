using System;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// OCRDocumentResult.
    /// </summary>
    public class OCRDocumentResult
    {
        /// <summary>
        /// OCRDocument.
        /// </summary>
        public OCRDocument OCRDocument { get; set; }
        /// <summary>
        /// NumberOfPagesConsumed.
        /// </summary>
        public int NumberOfPagesConsumed { get; set; }
        /// <summary>
        /// ErrorMessage.
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// CompletedDate.
        /// </summary>
        public DateTime CompletedDate { get; set; } = DateTime.MinValue;
        /// <summary>
        /// OcrResultStatus.
        /// </summary>
        public OcrResultStatus Status { get; set; }
        /// <summary>
        /// APIKey.
        /// </summary>
        public string APIKey { get; set; }
    }
}
