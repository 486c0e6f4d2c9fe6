namespace DalsaTix.Core.Model.Tenants
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Stores the settings related to reporting capabilities for a tenant.
    /// </summary>
    [DataContract]
    public class TenantReportingSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantReportingSettings"/> class.
        /// </summary>
        public TenantReportingSettings()
        {
            // Initialize is shared with OnDeserializing, so a constructed instance and a
            // deserialized one start from the same defaults.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the staging connection string which is used by the PM2Staging process.
        /// </summary>
        /// <value>
        /// The staging connection string.
        /// </value>
        [DataMember]
        public string StagingConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Data Warehouse connection string which is used by the Staging2DWH process.
        /// </summary>
        /// <value>
        /// The DWH connection string.
        /// </value>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dwh", Justification = "it is okay here")]
        public string DwhConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the time at which the Reporting task would be run during the day.
        /// </summary>
        /// <value>
        /// The time the reporting task should be run.
        /// </value>
        [DataMember]
        public TimeOfDay RunDailyFrom
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the time after which Reporting task would be stopped running during the day.
        /// </summary>
        /// <value>
        /// The time the reporting task should be stopped.
        /// </value>
        [DataMember]
        public TimeOfDay RunDailyTo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the interval between each subsequent run of a Purge process.
        /// </summary>
        /// <value>
        /// The time interval after which the next run of purge data process should start running.
        /// </value>
        [DataMember]
        public TimePeriod PurgeInterval
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the time interval after which the captured data in the document will be purged from the database tables.
        /// </summary>
        /// <value>
        /// The captured data with an older date will be purged from the database.
        /// </value>
        [DataMember]
        public TimePeriod DocumentRetentionTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the time interval after which the messages generated during the processing of documents will be purged from the database tables.
        /// </summary>
        /// <value>
        /// The messages with an older date will be purged from the database.
        /// </value>
        [DataMember]
        public TimePeriod MessageRetentionTime
        {
            get;
            set;
        }

        /// <summary>
        /// Disable Reporting Processes which moves data from Master Queues to Staging then to Processing data Warehouses
        /// </summary>
        [DataMember]
        public bool Disabled
        {
            get;
            set;
        }

        /// <summary>
        /// Timeout to be used for queries and commands sent to database server. Zero means no limits.
        /// </summary>
        [DataMember]
        public short DatabaseCmdTimeoutSec
        {
            get;
            set;
        }

        /// <summary>
        /// The batch size to be used for exchanging data between DWH and Dalsatix databases.
        /// </summary>
        [DataMember]
        public short WSABatchSize
        {
            get;
            set;
        }

        /// <summary>
        /// The MQ2Staging component will only run this many iterations in one go before stopping.
        /// </summary>
        [DataMember]
        public short MaxMQ2StagingIterationsNum
        {
            get;
            set;
        }

        /// <summary>
        /// Allows or disallows dropping indexes in the Staging database when inserting new data. Defaults to falsy value.
        /// </summary>
        [DataMember]
        public bool DropIndexesOnMq2Staging
        {
            get;
            set;
        }

        /// <summary>
        /// The batch size to be used for ETL operations between Staging and DWH databases.
        /// </summary>
        [DataMember]
        public short ETLBatchSize
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the default values.
        /// </summary>
        private void Initialize()
        {
            // A payload that omits a member keeps the value set here instead of zero or null.
            this.PurgeInterval = new TimePeriod();
            this.RunDailyFrom = new TimeOfDay();
            this.RunDailyTo = new TimeOfDay();
            // This is a chained assignment. DwhConnectionString is set to string.Empty first, and
            // StagingConnectionString then takes the same value.
            this.StagingConnectionString = this.DwhConnectionString = string.Empty;
            this.DocumentRetentionTime = new TimePeriod();
            this.MessageRetentionTime = new TimePeriod();
            // Reporting processes run unless they are explicitly disabled.
            this.Disabled = false;
            // 600 seconds is a 10 minute limit. As a short, the field can hold at most 32767
            // seconds, about 9.1 hours.
            this.DatabaseCmdTimeoutSec = 600;
            // This is a per-batch row count. Because the type is short, both batch sizes are
            // capped at 32767.
            this.WSABatchSize = 10000;
            // MQ2Staging stops after 100 iterations in one run.
            this.MaxMQ2StagingIterationsNum = 100;
            // Staging indexes stay in place during inserts unless this is turned on.
            this.DropIndexesOnMq2Staging = false;
            this.ETLBatchSize = 10000;
        }

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Needed because the serializer skips the constructor. Without it, omitted numeric
            // members would come through as zero instead of the defaults above.
            this.Initialize();
        }
    }
}
