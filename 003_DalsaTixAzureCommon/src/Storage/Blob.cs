/*
 * Holds a named blob's raw bytes, plus a collection type grouping such blobs.
 */
namespace DalsaTix.Azure.Common.Storage
{
    public class Blob
    {
        public string BlobName { get; set; }
        public byte[] BlobData { get; set; }
    }
    public class BlobCollection : Core.Model.BaseCollection<Blob>
    {
    }
}
