/*
 * Holds a snapshot of a document's state in a form the ObjectType model can serialize: its
 * validity and verification flags, its type's id, name and version, and validity and verification
 * states for each activity variant. The entity constructor copies these values from a
 * DocumentEntity. The parameterless constructor leaves the marked fields for a deserializer to
 * fill.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    [ObjectType]
    public class DocumentStateCache
    {
        [ObjectTypeMember]
        private bool _valid;
        [ObjectTypeMember]
        private bool _verified;

        [ObjectTypeMember]
        private string _typeId;
        [ObjectTypeMember]
        private string _typeName;
        [ObjectTypeMember]
        private double _typeVersion;
        /// <summary>
        /// Not marked for serialization; after reading, the DocType getter rebuilds it from the
        /// three type fields.
        /// </summary>
        private IDocumentType _docType;

        /// <summary>
        /// These are version 2 members. The default dictionaries compare keys case-insensitively,
        /// but the entity constructor or the setter replaces them with whatever dictionary is
        /// assigned, along with that dictionary's comparer.
        /// </summary>
        [ObjectTypeMember(Version = 2)]
        private IDictionary<string, bool> _activityVariantValidityStates = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

        [ObjectTypeMember(Version = 2)]
        private IDictionary<string, bool> _activityVariantVerificationStates = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

        public DocumentStateCache()
        {
        }

        public DocumentStateCache(DocumentEntity entity)
        {
            Valid = entity.Valid;
            Verified = entity.Verified;
            TypeId = entity.DocumentType.Id;
            TypeName = entity.DocumentType.Name;
            TypeVersion = entity.DocumentType.Version;
            ActivityVariantValidityStates = entity.ActivityVariantValidityStates;
            ActivityVariantVerificationStates = entity.ActivityVariantVerificationStates;
        }

        public bool Verified
        {
            get
            {
                return _verified;
            }
            set
            {
                _verified = value;
            }
        }

        public bool Valid
        {
            get
            {
                return _valid;
            }
            set
            {
                _valid = value;
            }
        }

        public IDocumentType DocType
        {
            get
            {
                // Builds a DocumentTypeEntity once and caches it; later changes to TypeId,
                // TypeName or TypeVersion do not refresh an instance already built.
                return _docType ?? (_docType = new DocumentTypeEntity
                {
                    Id = TypeId, 
                    Name = TypeName,
                    Version = TypeVersion
                });
            }
            // Setting DocType leaves TypeId, TypeName and TypeVersion unchanged, and only those
            // marked fields, not this object, are serialized.
            set
            {
                _docType = value;
            }
        }

        public string TypeId
        {
            get
            {
                return _typeId;
            }
            set
            {
                _typeId = value;
            }
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                _typeName = value;
            }
        }

        public double TypeVersion
        {
            get
            {
                return _typeVersion;
            }
            set
            {
                _typeVersion = value;
            }
        }

        public IDictionary<string, bool> ActivityVariantValidityStates
        {
            get
            {
                return _activityVariantValidityStates;
            }
            set
            {
                _activityVariantValidityStates = value;
            }
        }

        public IDictionary<string, bool> ActivityVariantVerificationStates
        {
            get
            {
                return _activityVariantVerificationStates;
            }
            set
            {
                _activityVariantVerificationStates = value;
            }
        }
    }
}
