/*
 * Reads and writes a folder's structure with the FolderStructure model and can fill documents in
 * that tree from separately supplied streams. For a repository not held in memory, it runs the
 * base folder read and stores the document stream retriever on the folder's context. It then
 * matches each supplied stream to a descendant document by serialization id and reads the stream
 * into that document. Descendants without a stream are reloaded read-only when they have an id,
 * and every one of them is registered with the context by serialization id. The session flush is
 * completed last.
 */
using System;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation;
using System.Collections.Generic;
using System.IO;
using ProtoBuf.Meta;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Serializer for Folder structure. It also allows to deserialize subset of document streams 
    /// for documents which are the Folder's descendant.
    /// </summary>
    internal class FolderStructureSerializer : FolderSerializer
    {
        /// <summary>
        /// Both stay null with the parameterless constructor, so no document streams are read and
        /// the context gets a null retriever.
        /// </summary>
        private readonly IDictionary<string, Stream> _docStreams;
        private readonly Func<string, Stream> _docStreamRetriever;

        internal FolderStructureSerializer()
        {
        }

        internal FolderStructureSerializer(IDictionary<string, Stream> docStreams, Func<string, Stream> docStreamRetriever)
        {
            _docStreams = docStreams;
            _docStreamRetriever = docStreamRetriever;
        }

        #region Overrides

        protected override RuntimeTypeModel Model
        {
            get {return _model.Value;}
        }

        internal protected override IFolder DeserializeObject(Repository repository, IFolder folder, Stream stream, ISessionScope session, ITransactionScope transaction)
        {
            // An in-memory repository keeps the folder itself, so it is taken from there (with no
            // session or transaction to reload through), locked as it was when written.
            if (repository.InMemory)
            {
                var entity = (FolderEntity)Model.Deserialize(stream, null, typeof(FolderEntity));
                return repository.GetFolderById(entity.GetIdAsString(), entity.Context.FolderLock, entity.Context.LockId);
            }

            var folderObj = (Folder)base.DeserializeObject(repository, folder, stream, session, transaction);
            folderObj.FolderEntity.Context.DocumentStreamRetriever = _docStreamRetriever;

            if (_docStreams != null)
            {
                DeserializeDocuments(repository, folderObj, _docStreams, session, transaction);
            }

            session.CompleteFlush();
            return folderObj;
        }

        private static void DeserializeDocuments(Repository repository, Folder folder, IEnumerable<KeyValuePair<string, Stream>> docStreams, ISessionScope session, ITransactionScope transaction)
        {
            if(docStreams == null)
            {
                throw new ArgumentNullException("repository");
            }

            // Maps each descendant's SerializationId to the document and its index within its own
            // folder's Documents list; a repeated id makes Dictionary.Add throw.
            var folderDocs = new Dictionary<string, Tuple<Document, int>>();
            GetDescendantDocuments(folder, folderDocs);

            var docSerializer = new DocumentSerializer(folder.FolderEntity.Context, false);
            foreach(var stream in docStreams)
            {
                Tuple<Document, int> currDoc;
                if(folderDocs.TryGetValue(stream.Key, out currDoc))
                {
                    // The matched Document is passed as the target, so its unloaded entity is
                    // filled in place; streams whose key matches no descendant are skipped.
                    docSerializer.DeserializeObject(repository, currDoc.Item1, stream.Value, session, transaction);
                    // Removing the entry leaves only documents that got no stream for the loop
                    // below.
                    folderDocs.Remove(stream.Key);
                }
            }

            foreach (var doc in folderDocs)
            {
                DocumentEntity currDocEntity = doc.Value.Item1.DocumentEntity;
                int pos = doc.Value.Item2;
                if (currDocEntity.Id.HasValue)
                {
                    DocumentEntity reloaded = transaction.DocumentDao.LoadById(currDocEntity.Id);
                    transaction.DocumentDao.SetReadOnly(reloaded); // we want enough read-only loaded docs and current one is not loaded for modification

                    // The index recorded by GetDescendantDocuments is used as the slot in the
                    // parent entity's Documents list, so the read-only reload takes the place of
                    // the old entry.
                    currDocEntity.Parent.Documents[pos] = reloaded;
                    doc.Value.Item1.SetDocumentProxy(reloaded);
                }
                // Documents without an id are not reloaded but are still registered.
                folder.FolderEntity.Context.AddSerializationId(doc.Key, doc.Value.Item1.UnloadedEntity, currDocEntity.Parent);
            }
        }

        private static void GetDescendantDocuments(IFolder folder, IDictionary<string, Tuple<Document, int>> documents)
        {
            for (int i = 0; i < folder.Documents.Count; i++)
            {
                var doc = folder.Documents[i] as Document;
                documents.Add(doc.SerializationId, Tuple.Create(doc, i));
            }
            foreach (var subfolder in folder.Subfolders)
            {
                GetDescendantDocuments(subfolder, documents);
            }
        }

        #endregion

        #region Private fields

        private static readonly Lazy<RuntimeTypeModel> _model = new Lazy<RuntimeTypeModel>(CreateFolderStructureModel);

        /// <summary>
        /// Create Folder structure model.
        /// </summary>
        /// <returns>Folder structure model.</returns>
        private static RuntimeTypeModel CreateFolderStructureModel()
        {
            var model = TypeModel.Create();
            CreateModel(model, SerializationScenario.FolderStructure);

            model.CompileInPlace();
            return model;
        }
        #endregion
    }
}
