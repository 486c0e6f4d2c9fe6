using System;

using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Properties;
using System.Globalization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Defaults mirror DocumentTypeEntity: the default folder type id and name with version 1.
    /// </summary>
    [ObjectType(Models = SerializationScenario.FolderStructure|SerializationScenario.FolderHierarchy)]
    public class FolderTypeEntity : IFolderType, ITypeIdentity
    {
        #region Fields
        /// <summary>
        /// Backing field for <see cref="Id"/> property.
        /// </summary>
        private string _id;

        /// <summary>
        /// Backing field for <see cref="Version"/> property.
        /// </summary>
        private double _version;

        /// <summary>
        /// Backing field for <see cref="Name"/> property.
        /// </summary>
        private string _name;

        /// <summary>
        /// Backing field for <see cref="NameTemplate"/> property.
        /// </summary>
        private string _nameTemplate;
        #endregion // Fields

        /// <summary>
        /// Starting from the default folder type means a new instance is never left with a null id
        /// or name.
        /// </summary>
        public FolderTypeEntity()
        {
            _id = Resources.DefaultFolderTypeId;
            _name = Resources.DefaultFolderTypeName;
            _version = 1;
        }

        #region Properties
        /// <summary>
        /// Gets or sets id.
        /// </summary>
        /// <value>Id.</value>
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
        /// Gets or sets name.
        /// </summary>
        /// <value>Name.</value>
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
        /// Gets or sets version.
        /// </summary>
        /// <value>Version.</value>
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

        /// <summary>
        /// NameTemplate is serialized only from model version 3, so older payloads leave it null.
        /// </summary>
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
        #endregion

        public override string ToString()
        {
            // Invariant formatting gives the same text on every machine, e.g. "Claims, ver. 2".
            return string.Format(CultureInfo.InvariantCulture, "{0}, ver. {1}", Name, Version);
        }
    }
}
