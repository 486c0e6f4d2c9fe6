/*
 * Contract for binary content opened as separate read and write streams.
 */
using System.IO;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.SqlStreaming
{
    internal interface IBinaryData
    {
        Stream OpenRead();
        Stream OpenWrite();
    }
}
