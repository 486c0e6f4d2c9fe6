/*
 * Provides the shared read and write path for folder serializers, with each subclass supplying the
 * protobuf model. Writing accepts only concrete Folder objects, attaches a SerializationContext
 * and serializes the unproxied entity. Reading always builds a new entity, attaches session and
 * repository, and fixes ancestors. It then walks the tree so each document and subfolder gets its
 * parent, root and ancestors, and finally reapplies the inherited fields recorded at write time.
 */
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.DataLayer.Implementation;
using Galtarix.CEBPM.DataLayer.Properties;
using System.IO;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Base serializer for IFolder type.
    /// </summary>
    internal abstract class FolderSerializer : AbstractSerializer<IFolder>
    {
        #region Abstract and virtual members

        /// <summary>
        /// Gets the model to be used for Folder serialization.
        /// </summary>
        protected abstract ProtoBuf.Meta.RuntimeTypeModel Model { get; }

        #endregion

        #region AbstractSerializer overrides

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="session">The session.</param>
        /// <param name="transaction">The transaction.</param>
        /// <returns></returns>
        internal protected override IFolder DeserializeObject(Repository repository, IFolder folder, Stream stream, ISessionScope session, ITransactionScope transaction)
        {
            // A null target makes protobuf-net create a new FolderEntity, so the folder argument
            // is not reused.
            var entity = (FolderEntity)Model.Deserialize(stream, null, typeof(FolderEntity));

            entity.Context.Session = session;
            FixContext(entity.Context, repository);

            FixAncestors(entity, transaction);
            FixFolder(entity, entity.Context);
            // Depends on the SerializationContext that SerializeObject always writes into the
            // stream.
            entity.SetInheritedFields(entity.SerializationContext.InheritedFields);

            // A folder with no parent is the root and gets the RootFolder wrapper.
            if(entity.Parent != null)
            {
                return new Folder(entity);
            }
            return new RootFolder(entity);
        }

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="folder">The object to serialize.</param>
        /// <param name="stream">The stream.</param>
        protected override void SerializeObject(Repository repository, IFolder folder, Stream stream)
        {
            var folderObject = folder as Folder;
            if(folderObject == null)
            {
                throw new System.ArgumentException(Resources.SerializationOfMockObjectsIsNotSupported, "folder");
            }

            var entity = folderObject.FolderEntity.Unproxy() as FolderEntity;

            // A root folder may be written without an id; any other folder must be committed.
            if (!entity.Id.HasValue && entity.Parent != null)
            {
                throw new RepositoryException(Resources.SerializationOfNonCommittedFoldersIsNotSupported);
            }

            entity.SerializationContext = new SerializationContext(entity);

            Model.Serialize(stream, entity);
        }

        protected override void FixFolder(FolderEntity folder, RepositoryContext context)
        {
            FixRepositoryObject(folder, context);
            // A context the folder already has is kept; only a missing one is filled in.
            if (folder.Context == null)
            {
                folder.Context = context;
            }

            foreach (var doc in folder.Documents)
            {
                // Links are copied before recursing, so a subfolder already has its ancestors when
                // its own children copy them.
                CopyParentAncestors(doc, folder);
                FixDocument(doc, context);
            }

            foreach (var subfolder in folder.Subfolders)
            {
                CopyParentAncestors(subfolder, folder);
                FixFolder(subfolder, context);
            }
        }

        private static void CopyParentAncestors(RepositoryObjectEntity obj, FolderEntity parent)
        {
            obj.Parent = parent;
            // Example: with root R (its RootFolder null), folder A under R and document D in A, A
            // gets root R and ancestors {R}, then D gets root R and ancestors {R, A}.
            obj.RootFolder = parent.RootFolder ?? parent;
            obj.Ancestors.UnionWith(parent.Ancestors);
            obj.Ancestors.Add(parent);
        }

        #endregion
    }
}
