namespace DalsaTix.Common.ErrorHandling
{
    using System.Diagnostics.CodeAnalysis;
    using System.Security;

    /// <summary>
    /// Represents the different retry types.
    /// </summary>
    [SecuritySafeCritical]
    public enum RetryType
    {
        /// <summary>
        /// Standard database retry.
        /// </summary>
        Database,

        /// <summary>
        /// SQL Azure retry.
        /// </summary>
        SqlAzure,

        /// <summary>
        /// Azure storage retry.
        /// </summary>
        AzureStorage,

        /// <summary>
        /// Azure cache retry.
        /// </summary>
        AzureCache,

        /// <summary>
        /// Azure service bus retry.
        /// </summary>
        AzureServiceBus,

        /// <summary>
        /// Database retry for specific primary key constraint.
        /// </summary>
        DatabaseWithPKConstraint,

        /// <summary>
        /// Assembly generation retry.
        /// </summary>
        AssemblyGeneration,

        /// <summary>
        /// OPMT cache retry.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OPMT", Justification = "This is feature name")]
        OPMTCache,

        /// <summary>
        /// WCF Service retry.
        /// </summary>
        WcfService,

        /// <summary>
        /// External HTTP service retry.
        /// </summary>
        ExternalHttpService,

        /// <summary>
        /// Generic retry.
        /// </summary>
        SpecifiedRetry,

        /// <summary>
        /// Database retry for specific primary key and unique constraints.
        /// </summary>
        DatabaseWithPKAndUniqueConstraint,

        /// <summary>
        /// Basic retry.
        /// </summary>
        BasicRetry,

        /// <summary>
        /// The retry policy handling generative AI calls.
        /// </summary>
        GenerativeAIRetry,

        /// <summary>
        /// The retry policy handling AI RAG calls that will stop retrying on timeout exceptions.
        /// </summary>
        AIRagNoRetryOnTimeout,
        AllExceptTimeout,
        AppFabric,
        ChannelFaulted,
        ChannelNotFound,
        CommunicationFailed,
        ConditionalRetry,
        DatabaseAndConccurency,
        DatabaseOrServiceOperation,
        EndPointNotFound,
        ExceptionAndComparer,
        FixedNoDelay,
        IndefiniteRetry,
        InfiniteCommunicationException,
        MediumSleepEventuallyLongSleep,
        MultiTenantDeploymentType,
        Normal,
        OAuth,
        OAuthUpdate,
        OnConcurrencyDatabaseError,
        ReadCommitted,
        RestService,
        RetryOnError,
        SdkCleanupOperation,
        SdkOperation,
        SqlErrorsWithAdditionalSpecialErrors,
        SqlRetryRace,
        TransientActiveOnly,
        Transport,
        Upgrade,
        VeryShortSleepEventuallyLongSleep,
    }
}
