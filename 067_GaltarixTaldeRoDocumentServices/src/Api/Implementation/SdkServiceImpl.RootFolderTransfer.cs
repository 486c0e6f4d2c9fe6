/*
 * Moves a whole root folder between repositories as a zip. The zip holds the repository's export
 * data and one line for each referenced binary with its mime type, while the binary contents
 * travel separately. Export holds a shared lock across the folder's documents, releases it in a
 * finally block, and returns the zip together with the binary ids the caller must send. Import
 * stores each listed binary under a new id using content from the caller's retriever and maps each
 * old id to its new one. It then imports the folder with those mappings and commits it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.TaldeRo.DocumentServices.Api.Implementation
{
    /// <summary>
    /// Transfer of a complete root folder: the repository export of the hierarchy and the mime
    /// types of its binaries are zipped together; the binaries themselves travel separately.
    /// </summary>
    internal partial class SdkServiceImpl
    {
        // Zip entry holding the serialized folder hierarchy.
        private const string RootFolderDataEntryName = "RootFolder.bin";

        // Zip entry listing the referenced binaries, one "id<TAB>mimeType" a line.
        private const string RootFolderBinariesEntryName = "Binaries.txt";

        public Tuple<byte[], IEnumerable<string>> ExportCompleteRootFolder(string rootFolderId, string lockId)
        {
            IRepository repository = DataAccessor.GetRepository();
            // This check is outside the try, so when no root folder comes back, UnlockFolder is
            // not called.
            var rootFolder = repository.GetFolderById(rootFolderId, FolderLockType.SharedLockingAllDocuments, lockId) as IRootFolder;
            if (rootFolder == null)
            {
                throw new ArgumentException("Root Folder was not specified.", nameof(rootFolderId));
            }

            try
            {
                FolderInformation folderInformation = repository.Export(rootFolder);
                List<string> binaryIds = folderInformation.BinaryMappings.Keys.ToList();

                using (var output = new MemoryStream())
                {
                    // leaveOpen is true so the memory stream survives the archive's disposal,
                    // which writes the zip's central directory; ToArray runs only after that block
                    // closes.
                    using (var zip = new ZipArchive(output, ZipArchiveMode.Create, true))
                    {
                        using (Stream entry = zip.CreateEntry(RootFolderDataEntryName).Open())
                        {
                            entry.Write(folderInformation.Data, 0, folderInformation.Data.Length);
                        }

                        using (var writer = new StreamWriter(zip.CreateEntry(RootFolderBinariesEntryName).Open(), Encoding.UTF8))
                        {
                            foreach (string binaryId in binaryIds)
                            {
                                IBinaryData binary = repository.BinaryStorage.Find(binaryId);
                                // A binary missing from storage is still listed, with an empty
                                // mime type, and import then falls back to
                                // application/octet-stream.
                                writer.WriteLine(binaryId + "\t" + (binary != null ? binary.MimeType : string.Empty));
                            }
                        }
                    }

                    return Tuple.Create(output.ToArray(), (IEnumerable<string>)binaryIds);
                }
            }
            finally
            {
                // Runs on success and on failure alike, releasing the lock taken by GetFolderById.
                repository.UnlockFolder(rootFolder);
            }
        }

        public IRootFolder ImportCompleteRootFolder(byte[] zippedData, bool doNotAddNewTypesToProject, Func<string, byte[]> binaryRetriever, string lockId)
        {
            if (zippedData == null)
            {
                throw new ArgumentNullException(nameof(zippedData));
            }

            if (binaryRetriever == null)
            {
                throw new ArgumentNullException(nameof(binaryRetriever));
            }

            // Document types travel inside the folder data and are registered with the repository
            // only; no project is touched here, so doNotAddNewTypesToProject needs no action.
            IRepository repository = DataAccessor.GetRepository();
            byte[] folderData;
            var mappings = new Dictionary<string, string>();

            using (var zip = new ZipArchive(new MemoryStream(zippedData), ZipArchiveMode.Read))
            {
                ZipArchiveEntry dataEntry = zip.GetEntry(RootFolderDataEntryName);
                ZipArchiveEntry binariesEntry = zip.GetEntry(RootFolderBinariesEntryName);
                // Both entries must be present, or the data is refused before any binary is
                // stored.
                if (dataEntry == null || binariesEntry == null)
                {
                    throw new InvalidDataException("The data is not an exported root folder.");
                }

                using (Stream entry = dataEntry.Open())
                using (var memory = new MemoryStream())
                {
                    entry.CopyTo(memory);
                    folderData = memory.ToArray();
                }

                using (var reader = new StreamReader(binariesEntry.Open(), Encoding.UTF8))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length == 0)
                        {
                            continue;
                        }

                        // Example: "b1\tapplication/pdf" stores the retriever's bytes for b1 as a
                        // PDF, while "b1" or "b1\t" alone gets application/octet-stream. A null
                        // content stops the import before the folder is imported.
                        string[] parts = line.Split('\t');
                        byte[] content = binaryRetriever(parts[0]);
                        if (content == null)
                        {
                            throw new InvalidDataException("No content for binary " + parts[0] + ".");
                        }

                        string mimeType = parts.Length > 1 && parts[1].Length > 0 ? parts[1] : "application/octet-stream";
                        IBinaryData stored = repository.BinaryStorage.Store(new MemoryStream(content), mimeType);
                        // Keyed by the exported id, so a repeated id keeps the binary stored last.
                        mappings[parts[0]] = stored.Id;
                    }
                }
            }

            // The folder is imported under the caller's lockId and committed right after.
            IRootFolder rootFolder = repository.Import(new FolderInformation(mappings, folderData), lockId);
            rootFolder.Commit();
            return rootFolder;
        }
    }
}
