using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.DataLayer.Implementation;
using BinaryData = Galtarix.CEBPM.DataLayer.Implementation.BinaryData;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Serializer used for Folder export. Allows to fill in original Document ids, automatically excluding orphan binaries.
    /// </summary>
    /// <typeparam name="TObject">Contravariant serialized object type.</typeparam>
    internal class ExportSerializer<TObject> : AbstractSerializer<TObject> where TObject : class
    {
        private readonly AbstractSerializer<TObject> _serializer;
        private readonly IDictionary<string, string> _binaryMappings = new Dictionary<string, string>();
        private IDictionary<Guid?, BinaryEntity> _replacementBinaries;

        /// <summary>
        /// Gets the binary mappings.
        /// </summary>
        /// <value>The binary mappings.</value>
        public IDictionary<string, string> BinaryMappings
        {
            get { return _binaryMappings; }
        }

        /// <summary>
        /// Gets the binary stream retriever.
        /// </summary>
        /// <value>The binary stream retriever.</value>
        public Func<string, ImageInfo> BinaryStreamRetriever { get; private set; }

        private ExportSerializer(AbstractSerializer<TObject> actualSerializer, RepositoryObjectInformation serializationInfo)
        {
            if (actualSerializer == null)
            {
                throw new ArgumentNullException("actualSerializer");
            }

            if (serializationInfo != null)
            {
                _binaryMappings = serializationInfo.BinaryMappings;
                BinaryStreamRetriever = serializationInfo.BinaryStreamRetriever;
            }
            _serializer = actualSerializer;
        }

        /// <summary>
        /// Creates the folder serializer.
        /// </summary>
        /// <returns></returns>
        public static ExportSerializer<IFolder> CreateFolderSerializer()
        {
            return CreateFolderSerializer(null);
        }

        /// <summary>
        /// Creates the folder serializer.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <returns></returns>
        public static ExportSerializer<IFolder> CreateFolderSerializer(FolderInformation serializationInfo)
        {
            return new ExportSerializer<IFolder>(new FolderHierarchySerializer(), serializationInfo);
        }

        /// <summary>
        /// Creates the document serializer.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public static ExportSerializer<IDocument> CreateDocumentSerializer(RepositoryContext context)
        {
            return CreateDocumentSerializer(null, context);
        }

        /// <summary>
        /// Creates the document serializer.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public static ExportSerializer<IDocument> CreateDocumentSerializer(DocumentInformation serializationInfo, RepositoryContext context)
        {
            AbstractSerializer<IDocument> actualSerializer = context != null
                                                                 ? new DocumentSerializer(context, false)
                                                                 : new DocumentSerializer(false);
            return new ExportSerializer<IDocument>(actualSerializer, serializationInfo);
        }

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="obj">The object.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="session">The session.</param>
        /// <param name="transaction">The transaction.</param>
        /// <returns></returns>
        internal protected override TObject DeserializeObject(Repository repository, TObject obj, Stream stream, ISessionScope session, ITransactionScope transaction)
        {
            // Replacement binaries must be loaded before deserializing, because the Fix overrides
            // called during deserialization look them up.
            _replacementBinaries = repository.IsInMemory()
                ? LoadReplacementBinaries(
                    repository.BinaryStorage as InMemoryBinaryStorage, BinaryMappings.Select(m => m.Value ?? m.Key), BinaryStreamRetriever)
                : LoadReplacementBinaries(transaction, BinaryMappings.Select(m => m.Value ?? m.Key));

            var res = _serializer.DeserializeObject(repository, obj, stream, session, transaction);

            // After the inner serializer finishes, the Fix pass runs again on the result through
            // this class's overrides to reset ids and swap binaries.
            var folder = res as Folder;
            var document = res as Document;
            if (folder != null)
            {
                FixFolder(folder.FolderEntity, folder.FolderEntity.Context);
            }
            else if (document != null)
            {
                FixDocument(document.DocumentEntity, document.DocumentEntity.Context);
            }

            return res;
        }

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="obj">The object.</param>
        /// <param name="stream">The stream.</param>
        protected override void SerializeObject(Repository repository, TObject obj, Stream stream)
        {
            var repObject = obj as RepositoryObject;
            if (repObject == null)
            {
                throw new ArgumentNullException("obj");
            }
            _serializer.Serialize(repository, obj, stream);
        }

        /// <summary>
        /// Outside in-memory repositories the current id is kept as OriginalId and cleared so a new
        /// id is generated on save.
        /// </summary>
        protected override void FixFolder(FolderEntity folder, RepositoryContext context)
        {
            if (!context.Repository.InMemory)
            {
                // set id to null to generate a new one
                folder.OriginalId = folder.Id;
                folder.ResetId();
            }
            folder.ResetIntermediateObjectsIds();
            base.FixFolder(folder, context);
        }

        protected override void FixDocument(DocumentEntity document, RepositoryContext context)
        {
            // Binaries are replaced in every repository kind; only the id reset depends on
            // InMemory.
            document.ImageFile = GetReplacementBinary(document.ImageFile);
            if (!context.Repository.InMemory)
            {
                // set id to null to generate a new one
                document.OriginalId = document.Id;
                document.ResetId();
            }
            document.ResetIntermediateObjectsIds();
            base.FixDocument(document, context);
        }

        protected override void FixPage(PageEntity page, RepositoryContext context)
        {
            page.ImageFile = GetReplacementBinary(page.ImageFile);
            page.TextLinesBinaryDataEntity = GetReplacementBinary(page.TextLinesBinaryDataEntity);
            if (!context.Repository.InMemory)
            {
                // set id to null to generate a new one
                page.OriginalId = page.Id;
                page.ResetId();
            }
            page.ResetIntermediateObjectsIds();
            base.FixPage(page, context);
        }

        /// <summary>
        /// Extension and field ids are reset unconditionally, unlike folders, documents and pages.
        /// </summary>
        protected override void FixExtension(ExtensionEntity entity, RepositoryContext context)
        {
            // set id to null to generate a new one
            entity.BinaryData = GetReplacementBinary(entity.BinaryData);
            entity.ResetId();
            base.FixExtension(entity, context);
        }

        protected override void FixField(FieldEntity field, RepositoryContext context)
        {
            // set id to null to generate a new one
            field.ResetId();
            field.ResetRowsIds();
            base.FixField(field, context);
        }

        private static IDictionary<Guid?, BinaryEntity> LoadReplacementBinaries(ITransactionScope transaction, IEnumerable<string> ids)
        {
            return transaction.FileDao.FindImages(ids).ToDictionary(b => b.Id, b => b);
        }

        /// <summary>
        /// For each mapped id, existing stored data is overwritten from the retriever, or stored
        /// under the same id if absent; an id that ends up with no data throws.
        /// </summary>
        private static IDictionary<Guid?, BinaryEntity> LoadReplacementBinaries(InMemoryBinaryStorage storage, IEnumerable<string> ids, Func<string,ImageInfo> streamRetriever)
        {
            return ids.Select(id =>
            {
                var binaryData = storage.Find(id, false) as BinaryData;
                if (streamRetriever != null)
                {
                    ImageInfo imageInfo = streamRetriever(id);
                    if (imageInfo != null)
                    {
                        if (binaryData != null)
                        {
                            storage.Update(binaryData, imageInfo.ImageData);
                        }
                        else
                        {
                            binaryData = storage.StoreWithPreservedId(imageInfo.ImageData, imageInfo.MimeType, id) as BinaryData;
                        }
                    }
                }

                if (binaryData == null)
                {
                    // for case if the stream is used and it is from older version of cebpm, in the beginning of the serializer is created empty stream
                    // and the folder is fixed having no binary at all in any image objects; and in this cycle the id is not equal to null (but different for each object)
                    throw new RepositoryAccessException(string.Format(CultureInfo.InvariantCulture, Resources.ObjectNotFoundById, id));
                }
                return binaryData.Entity;
            }).ToDictionary(b => b.Id, b => b);
        }

        /// <summary>
        /// Null stays null; any other binary must resolve to a loaded replacement or the method
        /// throws.
        /// </summary>
        private BinaryEntity GetReplacementBinary(BinaryEntity original)
        {
            if (original == null)
            {
                return null;
            }

            var originalId = original.GetIdAsString();

            string replacementId;
            // A mapping to null means keep the original id; an id with no mapping leaves
            // replacementId null, which fails the Guid parse and throws.
            if (BinaryMappings.TryGetValue(originalId, out replacementId) && replacementId == null)
            {
                replacementId = originalId;
            }

            Guid replacementGuid;
            BinaryEntity replacement;
            if (Guid.TryParse(replacementId, out replacementGuid)
                && _replacementBinaries != null
                && _replacementBinaries.TryGetValue(replacementGuid, out replacement))
            {
                // Marking the replacement as used keeps it from being treated as an orphan binary.
                replacement.IsOrphan = false;
                return replacement;
            }
            throw new RepositoryException(string.Format(CultureInfo.InvariantCulture, Resources.BinaryIsNotInReplacementMapping, originalId));
        }
    }
}
