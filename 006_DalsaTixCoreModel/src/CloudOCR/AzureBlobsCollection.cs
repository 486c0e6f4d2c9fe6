namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// AzureBlobsCollection to collect objects of type AzureBlobs.
    /// </summary>
    public class AzureBlobsCollection : BaseCollection<AzureBlobs>
    {
    }
}
