namespace Galtarix.CEBPM.DataLayer.Api.Cloud
{
    /// <summary>
    /// Identifies a blob: the id of the blob storage (the Id of its BlobStorage settings node) and
    /// the blob's id in that storage.
    /// </summary>
    public class BlobIdentity
    {
        public BlobIdentity(ushort storageId, string blobId)
        {
            this.StorageId = storageId;
            this.BlobId = blobId;
        }

        public ushort StorageId { get; private set; }

        public string BlobId { get; private set; }
    }
}
