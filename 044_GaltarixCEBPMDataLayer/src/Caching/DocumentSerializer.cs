/*
 * Turns a document's entity graph into a protobuf-net stream and back, using one compiled type
 * model that all instances share. Writing unwraps the Document to its unproxied DocumentEntity and
 * may attach a SerializationContext for ancestors. While the stream is written, disconnected
 * collections are swapped for ones that can be serialized. Reading fills an existing document's
 * unloaded entity when one is given. It then attaches context and session, runs the inherited
 * document fix-up, and fixes ancestors only when the instance was built to include them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Implementation;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Serializer for <see cref="IDocument"/> objects.
    /// </summary>
    internal class DocumentSerializer : AbstractSerializer<IDocument>
    {
        #region Fields

        /// <summary>
        /// Null when built with the single-argument constructor; deserialized entities then keep
        /// the context they already carry.
        /// </summary>
        private readonly RepositoryContext _context;
        private readonly bool _includeAncestors;    // true to include Document ancestor objects in the serialization.

        /// <summary>
        /// Static, so the model is created and compiled once and reused by every
        /// DocumentSerializer; Lazy defers that cost to the first read or write.
        /// </summary>
        private static readonly Lazy<ProtoBuf.Meta.RuntimeTypeModel> _model =
            new Lazy<ProtoBuf.Meta.RuntimeTypeModel>(CreateDocumentModel);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSerializer" /> class.
        /// </summary>
        public DocumentSerializer(bool includeAncestors)
        {
            _includeAncestors = includeAncestors;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSerializer" /> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">context</exception>
        public DocumentSerializer(RepositoryContext context, bool includeAncestors)
            : this(includeAncestors)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this._context = context;
        }

        #endregion

        #region AbstractSerializer overrides

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="document">The object.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="session">The session.</param>
        /// <param name="transaction">The transaction.</param>
        /// <returns></returns>
        internal protected override IDocument DeserializeObject(Repository repository, IDocument document, Stream stream, ISessionScope session, ITransactionScope transaction)
        {
            // When the caller passes a Document, its unloaded entity becomes the target, so
            // protobuf-net fills that instance instead of allocating one; for null or any other
            // IDocument the target is null and a new entity is created.
            var unloadedDoc = ((document as Document)?.UnloadedEntity);
            var entity = (DocumentEntity)_model.Value.Deserialize(stream, unloadedDoc, typeof(DocumentEntity));

            // The context must be set first because FixDocument is given entity.Context.
            SetDocumentContext(repository, entity, session);
            FixDocument(entity, entity.Context);

            if (_includeAncestors)
            {
                FixAncestors(entity, transaction);
            }

            return new Document(entity);
        }

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="document">The object to serialize.</param>
        /// <param name="stream">The stream.</param>
        protected override void SerializeObject(Repository repository, IDocument document, Stream stream)
        {
            // Only the concrete Document type exposes an entity to write, so any other IDocument
            // implementation is rejected.
            var documentObject = document as Document;
            if (documentObject == null)
            {
                throw new ArgumentException(Resources.SerializationOfMockObjectsIsNotSupported, "document");
            }

            var entity = documentObject.DocumentEntity.Unproxy() as DocumentEntity;

            // A committed id is required only in ancestor mode; without ancestors, uncommitted
            // documents can be written.
            if (_includeAncestors && (!entity.Id.HasValue))
            {
                throw new RepositoryException(Resources.SerializationOfNonCommittedDocumentsIsNotSupported);
            }

            // Assigning null in the no-ancestor mode replaces any context left on the entity by an
            // earlier write with ancestors.
            entity.SerializationContext = _includeAncestors ? new SerializationContext(entity) : null;
            // The using block restores the entity's original collections even if Serialize throws.
            using (var disconnectedCollections = new DisconnectedCollectionHolder(entity))
            {
                _model.Value.Serialize(stream, entity);
            }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// Create Document hierarchy model.
        /// </summary>
        /// <returns>Document model.</returns>
        private static ProtoBuf.Meta.RuntimeTypeModel CreateDocumentModel()
        {
            var model = ProtoBuf.Meta.TypeModel.Create();
            CreateModel(model, SerializationScenario.Document);

            model.CompileInPlace();
            return model;
        }

        /// <summary>
        /// A context given to the constructor overrides the one read from the stream; either way
        /// the current session is attached before the context and repository go to FixContext.
        /// </summary>
        private void SetDocumentContext(Repository repository, DocumentEntity documentEntity, ISessionScope session)
        {
            if (_context != null)
            {
                documentEntity.Context = _context;
            }
            documentEntity.Context.Session = session;
            FixContext(documentEntity.Context, repository);
        }
        #endregion

        #region DisconnectedCollectionHolder class
        /// <summary>
        /// Swaps an entity's collections out for the write and puts them back on Dispose; an entity
        /// whose collections are still connected is left untouched, and Dispose then does nothing
        /// because _entity stays null.
        /// </summary>
        internal class DisconnectedCollectionHolder : IDisposable
        {
            private Tuple<IList<RepositoryObjectFieldEntity>, ISet<RepositoryObjectExtensionEntity>>
                _originalCollections;
            private RepositoryObjectEntity _entity;

            public DisconnectedCollectionHolder(RepositoryObjectEntity entity)
            {
                if (!entity.HasConnectedCollections)
                {
                    _entity = entity;
                    _originalCollections = _entity.PrepareForSerialize();
                }
            }

            public void Dispose()
            {
                if (_entity != null)
                {
                    _entity.RestoreAfterSerialize(_originalCollections);
                }
            }
        }

        #endregion
    }
}
