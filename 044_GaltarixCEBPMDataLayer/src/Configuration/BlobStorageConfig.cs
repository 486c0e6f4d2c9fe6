/*
 * Maps one blob-storage configuration element onto typed properties, each read from and written to
 * the element's attribute bag under the constants below. The connection string is the only
 * required attribute. The implementation type, container and primary flag fall back to defaults,
 * and nested Property items are gathered into a PropertiesCollection.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    public class BlobStorageConfig : ConfigurationElement
    {
        private const string IdAttribute = "Id";
        private const string TypeAttribute = "Type";
        private const string PrimaryAttribute = "Primary";
        private const string ContainerNameAttribute = "ContainerName";
        private const string StorageAccountAttribute = "StorageAccountConnectionString";
        private const string EncryptionPasswordAttribute = "EncryptionPassword";

        private const string PropertiesElement = "Properties";
        private const string PropertyElement = "Property";

        /// <summary>
        /// Default values are strings that the configuration system converts to each property's
        /// type, so "false" becomes the bool false for Primary.
        /// </summary>
        private const string PrimaryDefault = "false";
        private const string ContainerNameDefault = "$root";
        /// <summary>
        /// Assembly-qualified type name used when no Type attribute is given; BlobStorageType reads
        /// it back.
        /// </summary>
        private const string TypeDefault = "Galtarix.CEBPM.DataLayer.Azure.BlobStorage, Galtarix.CEBPM.DataLayer";

        [ConfigurationProperty(IdAttribute, IsKey = true, DefaultValue = "")]
        public string Id
        {
            get { return (string)base[IdAttribute]; }
            set { base[IdAttribute] = value; }
        }

        [ConfigurationProperty(PrimaryAttribute, DefaultValue = PrimaryDefault)]
        public bool Primary
        {
            get { return (bool)base[PrimaryAttribute]; }
            set { base[PrimaryAttribute] = value; }
        }


        [ConfigurationProperty(StorageAccountAttribute, IsRequired = true, IsKey = true)]
        public string StorageAccountConnectionString
        {
            get { return (string)base[StorageAccountAttribute]; }
            set { base[StorageAccountAttribute] = value; }
        }

        /// <summary>
        /// When the attribute is absent, ContainerName returns "$root".
        /// </summary>
        [ConfigurationProperty(ContainerNameAttribute, IsRequired = false, DefaultValue = ContainerNameDefault)]
        public string ContainerName
        {
            get { return (string)base[ContainerNameAttribute]; }
            set { base[ContainerNameAttribute] = value; }
        }

        /// <summary>
        /// Has no default and is not required.
        /// </summary>
        [ConfigurationProperty(EncryptionPasswordAttribute, IsRequired = false)]
        public string EncryptionPassword
        {
            get { return (string)base[EncryptionPasswordAttribute]; }
            set { base[EncryptionPasswordAttribute] = value; }
        }

        [ConfigurationProperty(TypeAttribute, IsRequired = false, DefaultValue = TypeDefault)]
        public string BlobStorageType
        {
            get { return (string)base[TypeAttribute]; }
            set { base[TypeAttribute] = value; }
        }

        /// <summary>
        /// Child elements named Property inside a Properties element are added to this collection;
        /// the getter only returns it, and there is no setter.
        /// </summary>
        [ConfigurationProperty(PropertiesElement)]
        [ConfigurationCollection(typeof(PropertiesCollection), AddItemName = PropertyElement)]
        public PropertiesCollection PropertiesCollection
        {
            get
            {
                return (PropertiesCollection)base[PropertiesElement];
            }
        }
    }
}
