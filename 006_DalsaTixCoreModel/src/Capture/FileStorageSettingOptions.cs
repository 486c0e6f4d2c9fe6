using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents the File storage settings
    /// </summary>
    [DataContract]
    public class AzureBlobStorageSettings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AzureBlobStorageSettings()
        {
            // The retry defaults set below apply both to new instances and, through
            // OnDeserializing, to deserialized ones.
            Initialize();
        }

        /// <summary>
        /// Azure Blob connection string
        /// </summary>
        [DataMember]
        public string AccountConnectionString { get; set; }

        /// <summary>
        /// Azure blob container name
        /// </summary>
        [DataMember]
        public string ContainerName { get; set; }

        /// <summary>
        /// Azure encryption key
        /// </summary>
        [DataMember]
        public string EncryptionKey { get; set; }

        /// <summary>
        /// Azure retry policy
        /// </summary>
        [DataMember]
        public AzureBlobStorageRetryPolicy RetryPolicy { get; set; }

        /// <summary>
        /// Azure retires count
        /// </summary>
        [DataMember]
        public string MaxRetryAttempts { get; set; }

        /// <summary>
        /// Azure maximum retry time used for exponential policy
        /// </summary>
        [DataMember]
        public string DeltaBackoffMs { get; set; }

        /// <summary>
        /// Azure maximum execution time of the requests sequence
        /// </summary>
        [DataMember]
        public string MaxExecutionTimeSec { get; set; }

        #region Private methods
        /// <summary>
        /// Initialize object properties to the default values
        /// </summary>
        private void Initialize()
        {
            // Retry settings travel as strings and must be parsed by whoever uses them. The
            // defaults are exponential policy, 5 attempts, a 60000 ms backoff (60 seconds) and
            // 7200 seconds (2 hours) of total execution time. The connection string, container and
            // key start null.
            RetryPolicy = AzureBlobStorageRetryPolicy.Exponential;
            MaxRetryAttempts = "5";
            DeltaBackoffMs = "60000";
            MaxExecutionTimeSec = "7200";

        }

        /// <summary>
        /// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
        /// does not call the default constructor.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before member values are read. A message that omits a retry field keeps the
            // default, but one that sends an explicit null for a string member replaces the
            // default with null.
            Initialize();
        }
        #endregion
    }

    /// <summary>
    /// Represents the File storage settings
    /// </summary>
    [DataContract]
    public class AmazonBlobStorageSettings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AmazonBlobStorageSettings()
        {
            // Only AuthenticationType gets a starting value. Access key, secret key, bucket and
            // region start null.
            Initialize();
        }

        /// <summary>
        /// generated from the aws security credential
        /// </summary>
        [DataMember]
        public string AccessKey { get; set; }

        /// <summary>
        /// generated from the aws security credential
        /// </summary>
        [DataMember]
        public string SecretKey { get; set; }

        /// <summary>
        /// bucket name to create the buckets
        /// </summary>
        [DataMember]
        public string BucketName { get; set; }

        /// <summary>
        /// Amazon region
        /// </summary>
        [DataMember]
        public string Region { get; set; }

        /// <summary>
        /// Authentication type to be used for aws sdk
        /// </summary>
        [DataMember]
        public short AuthenticationType { get; set; }
        #region Private methods
        /// <summary>
        /// Initialize object properties to the default values
        /// </summary>
        private void Initialize()
        {
            // Zero is also the runtime default for a short, so this matches an instance created
            // without any constructor.
            AuthenticationType = 0;
        }

        /// <summary>
        /// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
        /// does not call the default constructor.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Resets AuthenticationType to 0 before reading, so a message without that member
            // yields 0.
            Initialize();
        }
        #endregion
    }
}
