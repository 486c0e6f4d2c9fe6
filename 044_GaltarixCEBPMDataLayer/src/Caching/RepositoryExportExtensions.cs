using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Implementation;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Exports folder hierarchies from a repository and imports them into another one.
    /// </summary>
    public static class RepositoryExportExtensions
    {
        /// <summary>
        /// Serializes a folder hierarchy with the ids of the binaries it refers to.
        /// </summary>
        public static FolderInformation Export(this IRepository repository, IRootFolder rootFolder)
        {
            var folder = rootFolder as Folder;
            if (folder == null)
            {
                throw new ArgumentException(Resources.SerializationOfMockObjectsIsNotSupported, "rootFolder");
            }

            using (var stream = new MemoryStream())
            {
                ExportSerializer<IFolder>.CreateFolderSerializer().Serialize(repository, folder, stream);
                var binaries = new List<IBinaryData>();
                folder.AggregateBinaries(binaries);
                var mappings = binaries.Where(b => b != null).Select(b => b.Id).Distinct().ToDictionary(id => id, id => (string)null);
                return new FolderInformation(mappings, stream.ToArray());
            }
        }

        /// <summary>
        /// Serializes a document with the ids of the binaries it refers to.
        /// </summary>
        public static DocumentInformation Export(this IRepository repository, IDocument document)
        {
            var doc = document as Document;
            if (doc == null)
            {
                throw new ArgumentException(Resources.SerializationOfMockObjectsIsNotSupported, "document");
            }

            using (var stream = new MemoryStream())
            {
                ExportSerializer<IDocument>.CreateDocumentSerializer(null).Serialize(repository, doc, stream);
                var binaries = new List<IBinaryData>();
                doc.AggregateBinaries(binaries);
                var mappings = binaries.Where(b => b != null).Select(b => b.Id).Distinct().ToDictionary(id => id, id => (string)null);
                return new DocumentInformation(mappings, stream.ToArray());
            }
        }

        /// <summary>
        /// Creates a new document from an export at the end of the root folder; its binaries are
        /// taken from the mapping of the export.
        /// </summary>
        public static IDocument Import(this IRepository repository, DocumentInformation documentInformation, IRootFolder rootFolder)
        {
            if (documentInformation == null)
            {
                throw new ArgumentNullException("documentInformation");
            }

            var folder = rootFolder as Folder;
            if (folder == null)
            {
                throw new ArgumentException(Resources.SerializationOfMockObjectsIsNotSupported, "rootFolder");
            }

            using (var stream = new MemoryStream(documentInformation.Data))
            {
                var document = ExportSerializer<IDocument>.CreateDocumentSerializer(documentInformation, folder.FolderEntity.Context).Deserialize(repository, null, stream);
                folder.Documents.Add(document);
                return folder.Documents[folder.Documents.Count - 1];
            }
        }

        /// <summary>
        /// Creates a new folder hierarchy from an export, locked with the given lock id; its binaries
        /// are taken from the mapping of the export.
        /// </summary>
        public static IRootFolder Import(this IRepository repository, FolderInformation folderInformation, string lockId)
        {
            if (folderInformation == null)
            {
                throw new ArgumentNullException("folderInformation");
            }

            var target = repository as Repository;
            if (target == null)
            {
                throw new ArgumentException(Resources.SerializationOfMockObjectsIsNotSupported, "repository");
            }

            using (var stream = new MemoryStream(folderInformation.Data))
            {
                var folder = ExportSerializer<IFolder>.CreateFolderSerializer(folderInformation).Deserialize(repository, null, stream);
                return target.AttachImported(folder, lockId);
            }
        }
    }
}
