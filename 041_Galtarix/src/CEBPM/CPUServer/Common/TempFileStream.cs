using System;
using System.IO;

namespace Galtarix.CEBPM.CPUServer.Common
{
    /// <summary>
    /// A read-write stream over a new file in the temporary folder; the file is deleted when the
    /// stream is closed.
    /// </summary>
    public class TempFileStream : FileStream
    {
        public TempFileStream()
            : base(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tmp"), FileMode.CreateNew,
                FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose)
        {
        }
    }
}
