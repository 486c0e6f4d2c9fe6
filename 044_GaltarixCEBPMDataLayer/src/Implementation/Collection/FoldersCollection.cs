using System;
using System.Collections.Generic;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
    /// <summary>
    /// Represents a collection of <see cref="IFolder"/> interfaces.
    /// </summary>
    internal class FoldersCollection : EntityWrapperCollection<Domain.FolderEntity, IFolder, Domain.FolderEntity>, IFolderCollection
    {
        /// <summary>
        /// Kept next to the base parent entity because subfolder wrappers, depth rules and type
        /// lookups need the Folder wrapper, not just its entity.
        /// </summary>
        private readonly Folder _parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="FoldersCollection"/> class.
        /// </summary>
        /// <param name="entities">List of folder entities to wrap with collection.</param>
        /// <param name="parent">A folder to which a collection belongs.</param>
        public FoldersCollection(IList<Domain.FolderEntity> entities, Folder parent)
            : base(entities, parent.FolderEntity)
        {
            // parent.FolderEntity has already been read in the base constructor call, so a null
            // parent fails there before this check runs.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            _parent = parent;
            // Used only as a prefix in log activity names.
            ParentTypeName = "IFolder";
        }

        #region IFolderCollection Members

        /// <summary>
        /// Indexes a <see cref="IFolder"/> interface with specified identifier.
        /// </summary>
        /// <param name="id">Identifier of folder index to return.</param>
        /// <returns>The <see cref="IFolder"/> interface with specified identifier.</returns>
        /// <exception cref="System.ArgumentException">Id contains null or empty string.</exception>
        public IFolder this[string id]
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                {
                    throw new ArgumentException(Properties.Resources.ArgumentShouldNotBeEmpty, "id");
                }

                // Folders are matched by exact, case-sensitive id; null means no match.
                return InnerList.FirstOrDefault(folder => id.Equals(folder.Id));
            }
        }

        /// <summary>
        /// Moves a set of the folders to the underlying collection of a target container.
        /// </summary>
        /// <param name="indexes">Indexes of the source folders to be moved.</param>
        /// <param name="targetContainer">The target container folder.</param>
        /// <param name="targetIndex">Zero-based index within which folders must be moved.</param>
        public void Move(IEnumerable<int> indexes, IFolder targetContainer, int targetIndex)
        {
            // The id is read for the log text before the null check, so a null target logs as
            // "null" and then throws.
            using (Logger.StartNewActivity("[{0}] " + ParentTypeName + "." + CollectionName + ".Move(indexes, targetContainer:{0}, targetIndex:{1})", targetContainer != null ? targetContainer.Id : "null", targetIndex))
            {
                if (targetContainer == null)
                {
                    throw new ArgumentNullException("targetContainer");
                }

                var container = targetContainer as Folder;
                if (container == null)
                {
                    throw new ArgumentException(Properties.Resources.ArgumentTypeNotExpected, "targetContainer");
                }

                var target = container.FolderEntity;
                var foldersCollection = container.Subfolders as FoldersCollection;
                // A move within the same parent only reorders, so the type re-initialization below
                // is skipped.
                if (AssociationParent == target)
                {
                    Move(indexes, targetIndex);
                }
                else
                {
                    var movedItems = Move(indexes, target, foldersCollection, targetIndex, 0);
                    // Folders moved to another container take on the subfolder type of their new
                    // parent, so each one is re-initialized from that type.
                    var type = Folder.GetSubfolderXmlType(container);
                    foreach (var folder in movedItems.OfType<Folder>())
                    {
                        Folder.InitFolderFromType(folder, type);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Inserts an item in a collection.
        /// </summary>
        /// <param name="index">A zero-based index within which item should be inserted.</param>
        /// <param name="item">An item to insert into the <see cref="FoldersCollection"/>.</param>
        public override void Insert(int index, IFolder item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Refuses to insert a folder whose subtree is deeper than the parent's type allows.
            // For example, if two levels are allowed, a folder with a child and a grandchild
            // (depth three) is refused.
            var foldersDepth = Utils.CountAllowedSubfoldersDepth(_parent);
            if (foldersDepth < Utils.CountTreeDepth(new[] { item }, folder => folder.Subfolders, 0))
            {
                throw new RepositoryException(Properties.Resources.MoveFoldersIsNotAllowedByType);
            }

            base.Insert(index, item);
        }

        /// <summary>
        /// Gets the entity encapsulated in the wrapper.
        /// </summary>
        /// <param name="value">The wrapper the entity is encapsulated in.</param>
        /// <returns>The entity encapsulated in the wrapper.</returns>
        protected override Domain.FolderEntity GetEntity(IFolder value)
        {
            var type = value as Folder;
            if (type == null)
            {
                throw new ArgumentException(Properties.Resources.ArgumentTypeNotExpected, "value");
            }

            return type.FolderEntity;
        }

        /// <summary>
        /// Gets the deep copy of the wrapper.
        /// </summary>
        /// <param name="item">A wrapper to make a copy of.</param>
        /// <returns>The deep copy of the wrapper.</returns>
        protected override IFolder GetDeepCopy(IFolder item)
        {
            var type = item as Folder;
            if (type == null)
            {
                throw new ArgumentException(Properties.Resources.ArgumentTypeNotExpected, "item");
            }

            // The parent itself may be the root, in which case it has no RootFolder of its own.
            var rootFolder = _parent.RootFolder as RootFolder ?? _parent as RootFolder;
            if (rootFolder == null || rootFolder.FolderType == null)
            {
                throw new RepositoryException(Properties.Resources.FolderTypeNotSet);
            }

            var xmlType = rootFolder.GetSubfolderXmlType(_parent.FolderType.Name);
            if (xmlType == null)
            {
                throw new RepositoryException(Properties.Resources.SubfoldersNotAllowedByType);
            }

            // Parent and root are set for a moment only so the type can be applied, then cleared
            // so the copy stays detached until it is inserted.
            var folder = type.Clone(AssociationParent.Context);
            folder.FolderEntity.Parent = AssociationParent;
            folder.FolderEntity.RootFolder = AssociationParent.RootFolder ?? AssociationParent;
            Folder.InitFolderFromType(folder, xmlType);

            folder.FolderEntity.Parent = null;
            folder.FolderEntity.RootFolder = null;
            if (folder.FolderEntity.Context.Repository != null)
            {
                // The copy is marked as created by the current session when a repository is there.
                folder.CreatedBy = folder.FolderEntity.Context.Repository.SessionId;
            }

            return folder;
        }

        /// <summary>
        /// Sets the <see cref="EntityWrapperCollection{T,TW,TP}.AssociationParent"/> entity array by inserting one value.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="entity">The entity to insert.</param>
        protected override void SetEntity(int index, Domain.FolderEntity entity)
        {
            AssociationParent.SetSubfolder(index, entity);
        }

        /// <summary>
        /// Inserts the item to the <see cref="EntityWrapperCollection{T,TW,TP}.AssociationParent"/>
        /// entity array of <see cref="Domain.FolderEntity"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The <see cref="IFolder"/> to insert.</param>
        protected override void InsertEntity(int index, IFolder item)
        {
            var type = item as Folder;
            if (type == null)
            {
                throw new ArgumentException(Properties.Resources.ArgumentTypeNotExpected, "item");
            }

            AssociationParent.InsertSubfolder(index, GetEntity(item));
            // The wrapper's parent is set after the entity insert so both point at the new
            // container.
            type.ParentFolder = _parent;
        }

        /// <summary>
        /// Removes association of child item from the Parent entity.
        /// </summary>
        /// <param name="item">The child <see cref="IFolder"/> item whose association should be removed.</param>
        protected override void RemoveEntityAssociation(IFolder item)
        {
            var type = item as Folder;
            if (type == null)
            {
                throw new ArgumentException(Properties.Resources.ArgumentTypeNotExpected, "item");
            }

            // The wrapper link is cleared before the entity association is removed.
            type.ParentFolder = null;
            AssociationParent.RemoveChildAssociation(GetEntity(item));
        }

        /// <summary>
        /// Determines whether remove collection item is allowed.
        /// Restricts subfolder remove operation in case of non-exclusive lock.
        /// </summary>
        /// <param name="entity">The entity to be removed.</param>
        /// <returns>True in case of remove is allowed.</returns>
        protected override bool IsRemoveAllowed(Domain.FolderEntity entity)
        {
            // Folders that were never saved (no Id) may be removed without an exclusive lock;
            // saved ones need one.
            return base.IsRemoveAllowed(entity) && (AssociationParent.Context.FolderLock == FolderLockType.Exclusive || entity == null || !entity.Id.HasValue);
        }

        /// <summary>
        /// Reinitializes the item with a given entity.
        /// </summary>
        /// <param name="wrapper">Wrapper whose value should be reinitialized.</param>
        /// <param name="entity">Entity to reinitialize <see cref="IFolder"/>.</param>
        /// <param name="context">Context to initialize <see cref="IFolder"/>.</param>
        /// <param name="updatedObjects">Object already updated to initialize <see cref="IFolder"/>.</param>
        protected override void ReinitializeItem(IFolder wrapper, Domain.FolderEntity entity, RepositoryContext context, HashSet<object> updatedObjects)
        {
            if (wrapper == null)
            {
                throw new ArgumentNullException("wrapper");
            }

            ((Folder)wrapper).UpdateWrapper(entity, context, updatedObjects);
        }

        /// <summary>
        /// Determines if a collection move is valid in the given folder.
        /// </summary>
        /// <param name="movedItems">List of items to be moved.</param>
        /// <param name="targetContainer">THe folder to which the collection belongs.</param>
        /// <exception cref="RepositoryException">Thrown if move is not valid in the given <see cref="Folder"/>.</exception>
        protected override void EnsureMoveValid(List<IFolder> movedItems, Domain.FolderEntity targetContainer)
        {
            // The checks run in this order, so a missing lock is reported before read-only,
            // deleted or depth problems.
            if (AssociationParent.Context.FolderLock != FolderLockType.Exclusive)
            {
                throw new RepositoryObjectLockException(Properties.Resources.ExclusiveHierarchyLockRequired);
            }

            if (targetContainer.IsReadOnly)
            {
                throw new RepositoryObjectLockException(Properties.Resources.ObjectReadOnly);
            }

            if (_parent.IsDeleted || targetContainer.IsDeleted || (targetContainer.RootFolder != null && targetContainer.RootFolder.IsDeleted))
            {
                throw new RepositoryException(Properties.Resources.ObjectIsDeleted);
            }

            // Refuses moving a folder into itself or into one of its own descendants, which would
            // make a cycle.
            if (!movedItems.All(item => { var f = item as Folder; return f != null && f.FolderEntity != targetContainer && !targetContainer.Ancestors.Contains(f.FolderEntity); }))
            {
                throw new RepositoryException(Properties.Resources.MoveIsNotValid);
            }

            // The target is wrapped as a RootFolder when it has no parent, so the depth allowed by
            // its type is read the right way.
            var foldersDepth = Utils.CountAllowedSubfoldersDepth(targetContainer.Parent != null ? new Folder(targetContainer) : new RootFolder(targetContainer));
            Func<bool> isFoldersDepthExceeded = () => Utils.CountTreeDepth(movedItems, f => f.Subfolders, 0) > foldersDepth;
            // A depth of zero means the target's type allows no subfolders at all.
            if (foldersDepth == 0 || isFoldersDepthExceeded())
            {
                throw new RepositoryException(Properties.Resources.MoveFoldersIsNotAllowedByType);
            }

            // In a detached context, moving to another parent needs every descendant loaded and
            // writable; proxies or read-only entities cannot be moved.
            if (_parent.FolderEntity.Context.Detached && _parent.FolderEntity != targetContainer
                && movedItems.OfType<Folder>().Any(f => f.FolderEntity.GetAllDescendants().Any(desc => !NHibernateSessionScope.IsInitialized(desc) || _parent.FolderEntity.Context.Session.IsReadOnly(desc))))
            {
                throw new RepositoryException(Properties.Resources.ProxyEntityMoveIsNotAllowed);
            }
        }

        /// <summary>
        /// Determines whether clear collection action is allowed.
        /// Restricts folder clear subfolders in case of non-exclusive lock.
        /// </summary>
        /// <returns>True in case of clear is allowed.</returns>
        protected override bool IsClearAllowed()
        {
            // Clearing subfolders always needs an exclusive folder lock on top of the base rules.
            return base.IsClearAllowed() && AssociationParent.Context.FolderLock == FolderLockType.Exclusive;
        }

        /// <summary>
        /// Creates the underlying wrappers encapsulating the entities.
        /// </summary>
        /// <param name="entities">The list of entities to create wrappers for.</param>
        /// <returns>The list of wrappers created.</returns>
        protected override IList<IFolder> CreateWrappers(IList<Domain.FolderEntity> entities)
        {
            // New wrappers get this collection's parent as their parent folder.
            return entities.Select(entity => new Folder(entity, _parent)).Cast<IFolder>().ToList();
        }
    }
}
