using System.Transactions;

using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Azure
{
    /// <summary>
    /// Blob storage initialization parameters. Will be used by IBinaryStorage.Init method to initialize specific blob storage (SQL or Azure)
    /// </summary>
    internal class BlobStorageParameters
    {
        /// <summary>
        /// The constructor is protected so instances come only from the two factory methods, each
        /// of which validates the settings for its own storage kind.
        /// </summary>
        protected BlobStorageParameters()
        { }

        /// <summary>
        /// Azure storage cconnection string, not used for SQL implementation
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Azure blob storage container, not used for SQL implementation
        /// </summary>
        public string ContainerName { get; set; }

        /// <summary>
        /// Azure blob storage connection RetryTimeout,  not used for SQL implementation
        /// </summary>
        public double RetryTimeout { get; set; }

        /// <summary>
        /// Azure blob storage connection RetryCount, not used for SQL implementation
        /// </summary>
        public int RetryCount { get; set; }

        /// <summary>
        /// Session isolation level, not used for Azure implementation
        /// </summary>
        public IsolationLevel IsolationLevel { get; set; }

        /// <summary>
        /// SQL database schema, not used for Azure implementation
        /// </summary>
        public string DatabaseSchema { get; set; }

        /// <summary>
        /// Create init parameters for SQL blob storage
        /// </summary>
        /// <param name="databaseSchema">Database schema for blob storage</param>
        /// <param name="isolationLevel">Isolation level in SQL</param>
        /// <returns>Initialized parameters for SQL blob storage</returns>
        public static BlobStorageParameters SqlBlobStorageParameters(string databaseSchema, IsolationLevel isolationLevel)
        {
            // A missing schema would leave every SQL command without a table owner, so it is
            // rejected here as a configuration error rather than failing later at query time.
            if (string.IsNullOrEmpty(databaseSchema))
                throw new RepositoryConfigurationException(Resources.InvalidBlobStorageConfiguration);

            // Only the SQL fields are set; the Azure fields keep their defaults (null strings,
            // zero retry values).
            return new BlobStorageParameters
            {
                IsolationLevel = isolationLevel,
                DatabaseSchema = databaseSchema
            };
        }

        /// <summary>
        /// Create init parameters for Azure blob storage
        /// </summary>
        /// <param name="connectionString">Azure storage connection string</param>
        /// <param name="containerName">Azure blob storage container</param>
        /// <param name="retryTimeout">Azure storage connection retry timeout</param>
        /// <param name="retryCount">Azure storage connection retry count</param>
        /// <returns>Initialized parameters for Azure blob storage</returns>
        public static BlobStorageParameters AzureBlobStorageParameters(string connectionString, string containerName, double retryTimeout, int retryCount)
        {
            // Both the connection string and the container are required; the retry values are not
            // checked, so zero or negative values pass through unchanged.
            if (string.IsNullOrEmpty(connectionString))
                throw new RepositoryConfigurationException(Resources.InvalidBlobStorageConfiguration);
            if (string.IsNullOrEmpty(containerName))
                throw new RepositoryConfigurationException(Resources.InvalidBlobStorageConfiguration);

            // IsolationLevel is left at its default value here because the Azure implementation
            // does not use it.
            return new BlobStorageParameters
            {
                ConnectionString = connectionString,
                ContainerName = containerName,
                RetryCount = retryCount,
                RetryTimeout = retryTimeout
            };
        }
    }
}
