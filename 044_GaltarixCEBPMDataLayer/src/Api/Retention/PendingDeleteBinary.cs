using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api.Retention
{
    /// <summary>
    /// A stored binary that waits to be deleted, with its content source and size.
    /// </summary>
    public class PendingDeleteBinary
    {
        public PendingDeleteBinary(long id, short contentSource, long size)
        {
            Id = id;
            ContentSource = contentSource;
            Size = size;
        }

        public long Id { get; }
        public short ContentSource { get; }
        public long Size { get; }
    }

    /// <summary>
    /// A batch of pending binaries that are deleted together.
    /// </summary>
    public class PendingDeleteBinaryChunk
    {
        public PendingDeleteBinaryChunk(IList<PendingDeleteBinary> binaries)
        {
            Binaries = binaries;
        }

        public IList<PendingDeleteBinary> Binaries { get; }
    }
}
