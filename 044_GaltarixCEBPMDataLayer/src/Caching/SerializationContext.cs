/*
 * Captures, from a repository object, the identifiers of its root folder, its parent and its
 * ancestors, and a folder's inherited fields, as a flat record whose members are marked for the
 * object-type serializer. The parameterless constructor leaves both ids null and both collections
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    [ObjectType]
    public class SerializationContext
    {
        private readonly IList<FieldEntity> _inheritedFields = new List<FieldEntity>();

        public SerializationContext()
        {
            AncestorsIds = new List<Guid>();
        }

        public SerializationContext(RepositoryObjectEntity obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            RootId = obj.RootFolder == null ? (Guid?)null : obj.RootFolder.Id;
            ParentId = obj.Parent == null ? (Guid?)null : obj.Parent.Id;
            // Ancestors without an Id are dropped, so ancestors with ids A, none, B give [A, B].
            AncestorsIds = obj.Ancestors
                .Where(a => a.Id != null)
                .Select(a => a.Id.Value)
                .ToList();
            // Only folders supply inherited fields; for any other object the empty list from the
            // field initializer remains.
            var folder = obj as FolderEntity;
            if (folder != null)
            {
                _inheritedFields = folder.InheritedFields;
            }
        }

        [ObjectTypeMember]
        public Guid? RootId { get; protected set; }

        [ObjectTypeMember]
        public ICollection<Guid> AncestorsIds { get; private set; }

        [ObjectTypeMember]
        public ICollection<FieldEntity> InheritedFields { get { return _inheritedFields; } }

        [ObjectTypeMember]
        public Guid? ParentId { get; protected set; }
    }
}
