using System;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// A repository that can import a folder hierarchy whose binaries are supplied by the caller.
    /// </summary>
    public interface IInMemoryRepository : IRepository
    {
        /// <summary>
        /// Imports an exported folder hierarchy; the content of its binaries comes from the retriever.
        /// </summary>
        IRootFolder Import(FolderInformation folderInformation, string lockId, Func<string, ImageInfo> binaryStreamRetriever);
    }
}
