/*
 * Pairs an in-memory repository with a folder and a document, deriving whichever of the two is not
 * given, and converts to and from SerializedFolderData through InMemorySerialization. Only the
 * folder is serialized; on Deserialize the document is recomputed from it.
 */
namespace Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext
{
    using System.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

    public class InMemoryData
    {
        public IRepository MemoryRepository { get; private set; }
        public IFolder Folder { get; private set; }

        public IDocument Document { get; private set; }

        private InMemoryData()
        {
        }

        internal InMemoryData(IRepository memoryRepository)
        {
            this.MemoryRepository = memoryRepository;
        }

        internal InMemoryData(IRepository memoryRepository, IFolder dlFolder)
            : this(memoryRepository)
        {
            this.Folder = dlFolder;
            // Takes the folder's first document; First throws when the folder holds none, so this
            // constructor needs a non-empty folder.
            this.Document = dlFolder.Documents.First();
        }

        internal InMemoryData(IRepository memoryRepository, IDocument dlDocument)
            : this(memoryRepository)
        {
            this.Document = dlDocument;
            // Folder becomes the root folder, not the folder that directly holds the document.
            this.Folder = dlDocument.RootFolder;
        }

        public static SerializedFolderData Serialize(InMemoryData data)
        {
            // The "NULL" text only feeds the log scope; Folder must still be non-null.
            string documentId = data.Document != null ? data.Document.Id : "NULL";

            using (new ScopeLog("InMemoryData.Serialize: folder={0} : doc={1}", data.Folder.Id, documentId))
            {
                return InMemorySerialization.SerializeFolder(data.MemoryRepository, data.Folder);
            }
        }

        public static InMemoryData Deserialize(
            IRepository repository,
            SerializedFolderData serializedFolderData,
            string lockId = null)
        {
            return new InMemoryData(repository, InMemorySerialization.DeSerializeFolder(repository, serializedFolderData, lockId));
        }
    }
}
