using System;
using System.Xml.Serialization;
using Galtarix.CEBPM.DataLayer.Caching;
using System.Globalization;
using Galtarix.CEBPM.DataLayer.Properties;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Class for document type.
    /// </summary>
    [ObjectType(Models = SerializationScenario.Document | SerializationScenario.FolderHierarchy)]
    public class DocumentTypeEntity : IDocumentType, ITypeIdentity
    {
        private string _id;
        private string _name;
        private double _version;
        private string _nameTemplate;

        /// <summary>
        /// Defaults to the default document type id and name with version 1; ChangeDocumentType
        /// treats this default id as an invalid type.
        /// </summary>
        public DocumentTypeEntity() // resharper: do not add more public ctors, prefer these for deserialization only and use specified set methods.
        {
            _id = Resources.DefaultDocumentTypeId;
            _name = Resources.DefaultDocumentTypeName;
            _version = 1;
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [ObjectTypeMember]
        public virtual string Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [ObjectTypeMember]
        public virtual string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [ObjectTypeMember]
        public virtual double Version 
        { 
            get
            {
                return _version;
            }

            set
            {
                _version = value;
                
            }
        }

        [ObjectTypeMember(Version = 3)]
        public virtual string NameTemplate
        {
            get
            {
                return _nameTemplate;
            }
            set
            {
                _nameTemplate = value;
            }
        }

        /// <summary>
        /// Clones type with all fields.
        /// </summary>
        public DocumentTypeEntity Clone()
        {
            // Shallow copy is enough because every field is a string or a double.
            return MemberwiseClone() as DocumentTypeEntity;
        }

        public override string ToString()
        {
            // Invariant culture keeps the version's decimal separator fixed, e.g. "Invoice, ver.
            // 1.5".
            return string.Format(CultureInfo.InvariantCulture, "{0}, ver. {1}", Name, Version);
        }

        #region Equality members
        /// <summary>
        /// Determines whether the specified entity is equal to this instance.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>
        ///   <c>true</c> if the specified entity is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        internal bool Equals(DocumentTypeEntity entity)
        {
            // Version uses double.Equals, so two NaN versions compare equal; a null argument
            // throws.
            return (Id == entity.Id) && (Name == entity.Name) && Version.Equals(entity.Version) && (NameTemplate == entity.NameTemplate);
        }
        #endregion Equality members
    }
}
