/*
 * Describes one repository entry: its required Id, the implementation type, an in-memory flag,
 * transaction isolation levels, a retry policy, blob storage settings and an embedded NHibernate
 * configuration. Each property reads and writes the element's attribute bag under a constant name.
 * Optional attributes that are missing fall back to the defaults declared here.
 */
using System.Configuration;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    public class DataLayerRepository : ConfigurationElement
    {
        private const string IdAttribute = "Id";
        private const string TypeAttribute = "Type";
        private const string InMemoryAttribute = "InMemory";
        private const string BlockingIsolationLevelAttribute = "BlockingIsolationLevel";
        private const string DefaultIsolationLevelAttribute = "IsolationLevel";

        /// <summary>
        /// Name of the nested element that carries the NHibernate configuration; NHibernateConfig
        /// reads that whole element as raw XML.
        /// </summary>
        private const string HibernateConfiguraitonElement = "hibernate-configuration";
        private const string BlobStorageElement = "BlobStorage";
        private const string StoragesElement = "BlobStorages";
        private const string RetryPolicyElement = "RetryPolicy";

        /// <summary>
        /// Type name without an assembly part, used when the Type attribute is omitted.
        /// </summary>
        private const string TypeDefault = "Galtarix.CEBPM.DataLayer.Implementation.Repository";
        /// <summary>
        /// Isolation levels are kept as strings; unless set, the blocking level is RepeatableRead
        /// and the general level is ReadCommitted.
        /// </summary>
        private const string BlockingIsolationLevelDefault = "RepeatableRead";
        private const string DefaultIsolationLevel = "ReadCommitted";

        [ConfigurationProperty(IdAttribute, IsKey = true, IsRequired = true, DefaultValue = "")]
        public string Id
        {
            get { return (string)base[IdAttribute]; }
            set { base[IdAttribute] = value; }
        }

        [ConfigurationProperty(TypeAttribute, DefaultValue = TypeDefault)]
        public string RepositoryType
        {
            get { return (string)base[TypeAttribute]; }
            set { base[TypeAttribute] = value; }
        }

        [ConfigurationProperty(InMemoryAttribute, DefaultValue = false)]
        public bool InMemory
        {
            get { return (bool)base[InMemoryAttribute]; }
            set { base[InMemoryAttribute] = value; }
        }

        [ConfigurationProperty(RetryPolicyElement)]
        public RetryPolicyConfig RetryConfig
        {
            get { return (RetryPolicyConfig)base[RetryPolicyElement]; }
            set { base[RetryPolicyElement] = value; }
        }

        /// <summary>
        /// A single BlobStorage element. BlobStorageCollection below holds several, whose items
        /// also use the element name BlobStorage but sit inside BlobStorages.
        /// </summary>
        [ConfigurationProperty(BlobStorageElement)]
        public BlobStorageConfig BlobStorageConfig
        {
            get { return (BlobStorageConfig)base[BlobStorageElement]; }
            set { base[BlobStorageElement] = value; }
        }

        [ConfigurationProperty(StoragesElement)]
        [ConfigurationCollection(typeof(BlobStorageCollection), AddItemName = "BlobStorage")]
        public BlobStorageCollection BlobStorageCollection
        {
            get
            {
                return (BlobStorageCollection)base[StoragesElement];
            }
        }

        [ConfigurationProperty(HibernateConfiguraitonElement)]
        public NHibernateConfig NHibernateConfig
        {
            get { return (NHibernateConfig)base[HibernateConfiguraitonElement]; }
            set { base[HibernateConfiguraitonElement] = value; }
        }

        /// <summary>
        /// The attribute is named IsolationLevel while its constant is
        /// DefaultIsolationLevelAttribute; the value is whatever string the file gives, or
        /// ReadCommitted if it is absent.
        /// </summary>
        [ConfigurationProperty(DefaultIsolationLevelAttribute, DefaultValue = DefaultIsolationLevel)]
        public string IsolationLevel
        {
            get { return (string)base[DefaultIsolationLevelAttribute]; }
            set { base[DefaultIsolationLevelAttribute] = value; }
        }

        /// <summary>
        /// Internal, so only code within this assembly reads or sets the blocking level.
        /// </summary>
        [ConfigurationProperty(BlockingIsolationLevelAttribute, DefaultValue = BlockingIsolationLevelDefault)]
        internal string BlockingIsolationLevel
        {
            get { return (string)base[BlockingIsolationLevelAttribute]; }
            set { base[BlockingIsolationLevelAttribute] = value; }
        }
    }
}
