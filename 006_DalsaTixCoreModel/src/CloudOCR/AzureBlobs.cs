namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// Contains the Azure blob Ids
    /// </summary>
    public class AzureBlobs
    {
        /// <summary>
        /// PerfectedImageBlobId
        /// </summary>
        public string PerfectedImageBlobId { get; set; }
        /// <summary>
        /// GeneratedPdfBlobId
        /// </summary>
        public string GeneratedPdfBlobId { get; set; }
    }
}
