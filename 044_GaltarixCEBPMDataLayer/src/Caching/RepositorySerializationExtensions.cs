using System;
using System.Collections.Generic;
using System.IO;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Implementation;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Serializes folders and documents of a repository into streams and reads them back, for the
    /// caches that keep repository objects between calls.
    /// </summary>
    public static class RepositorySerializationExtensions
    {
        /// <summary>
        /// Writes the whole folder hierarchy into the stream.
        /// </summary>
        public static void Serialize(this IRepository repository, IFolder folder, Stream stream)
        {
            new FolderHierarchySerializer().Serialize(repository, folder, stream);
        }

        /// <summary>
        /// Reads a folder hierarchy written by Serialize.
        /// </summary>
        public static IFolder Deserialize(this IRepository repository, Stream stream)
        {
            return new FolderHierarchySerializer().Deserialize(repository, null, stream);
        }

        /// <summary>
        /// Writes the folder structure into the stream and each document loaded for modification
        /// into a stream of its own, keyed by the document's serialization id.
        /// </summary>
        public static IDictionary<string, Stream> SerializeStructure(this IRepository repository, IFolder folder, Stream stream)
        {
            new FolderStructureSerializer().Serialize(repository, folder, stream);
            var docStreams = new Dictionary<string, Stream>();
            AddDocumentStreams(repository, folder, docStreams);
            return docStreams;
        }

        /// <summary>
        /// Reads a folder structure written by SerializeStructure; documents found in docStreams
        /// are read from there, the others are loaded through docStreamRetriever when needed.
        /// </summary>
        public static IFolder DeserializeStructure(this IRepository repository, Stream stream, IDictionary<string, Stream> docStreams, Func<string, Stream> docStreamRetriever)
        {
            return new FolderStructureSerializer(docStreams, docStreamRetriever).Deserialize(repository, null, stream);
        }

        /// <summary>
        /// Writes the document, without its ancestors, into the stream.
        /// </summary>
        public static void SerializeDocument(this IRepository repository, IDocument document, Stream stream)
        {
            new DocumentSerializer(false).Serialize(repository, document, stream);
        }

        /// <summary>
        /// Reads a document written by SerializeDocument.
        /// </summary>
        public static IDocument DeserializeDocument(this IRepository repository, Stream stream)
        {
            return new DocumentSerializer(false).Deserialize(repository, null, stream);
        }

        private static void AddDocumentStreams(IRepository repository, IFolder folder, IDictionary<string, Stream> docStreams)
        {
            foreach (var document in folder.Documents)
            {
                if (!document.IsReadOnly)
                {
                    var docStream = new MemoryStream();
                    SerializeDocument(repository, document, docStream);
                    docStreams[((Document)document).SerializationId] = docStream;
                }
            }

            foreach (var subfolder in folder.Subfolders)
            {
                AddDocumentStreams(repository, subfolder, docStreams);
            }
        }
    }
}
