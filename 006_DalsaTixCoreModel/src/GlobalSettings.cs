namespace DalsaTix.Core.Model
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using DalsaTix.Common;
    using DalsaTix.Common.Caching;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Server;
    using CodeAnalysis = System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represents a set of global settings
    /// </summary>
    /// <remarks>
    /// Represents a set of global settings for the server.  
    /// When the a global setting is needed from the server this class will provide it, and handle whether it needs to go out to database.
    /// </remarks>
    [CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Runtime.Serialization.DataContract]
    public static class GlobalSettings
    {
        /// <summary>
        /// The identity of the system email process. *** DO NOT CHANGE THIS IT IS NEEDED FOR ALL EXISTING INSTALLS***
        /// </summary>
        public const string SystemEmailProcessId = "E46B98B2839D11D6A3C300B0D05FD71A";

        /// <summary>
        /// The number of event parameters that the email engine expects.
        /// There is no requirement for an email event to use any particular number of parameters, but they are passed in this order 
        ///
        /// 0	Recipient This contains identifiers that describe the email message’s destination including a list of To, CC and BCC recipients identified by email addresses. If this parameters is specified it is used to determine the recipient of the email message, otherwise the recipient is determined from one of the other parameters
        /// 1	Subject Thius is body of email subject
        /// 2	Content This is the body of the email message
        /// 3	Format This indicates the format of the email message i.e. plain text or HTML
        /// 4	Parameters This contains a collection of email message parameter values, used for substitution in the email message template.
        /// 5	Attachments This contains collection of identifiers to the data of the attachments you wish to include in the email message
        /// 6	Message Template This parameter specifies the message template used to format the email message being sent
        ///</summary>
        public const int NumberOfEmailParameters = 7;

        /// <summary>
        /// The const resource id for information for this object.
        /// </summary>
        public const string SystemResourceId = "7DF43CCDF24611D2804B00104B71BD10";

        /// <summary>
        /// Represents the <see cref = "ParameterCategoryIdentity"/> for the system category for the business rules this way they can be shown or hidden at different times.
        /// </summary>
        public const string BusinessRulesParameterCategoryId = "549A927522564C22B8EBD178FA6805C3";

        /// <summary>
        /// These statics are shared by every tenant served in this process. tenantsSystemSessionId
        /// is fetched once and reused for the life of the process. masterTenantsSystemSessionId is
        /// refreshed from MasterTenantsCache on each read.
        /// </summary>
        private static string tenantsSystemSessionId;
        private static string masterTenantsSystemSessionId;

        /// <summary>
        /// Tenant and DC level settings
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public static Tenants.MultiTenancySystemSettings MultiTenancySystemSettings
        {
            get
            {
                // Not cached: every multitenant read queries the tenant configuration repository.
                // On-premise this is always null.
                return DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment ? GetMultiTenancySystemSettings() : null;
            }
        }

        /// <summary>
        /// Gets the Server Identity.
        /// </summary>
        /// <returns>A <see cref="String"/> that identifies the Server.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string ServerId
        {
            get
            {
                try
                {
                    return ServerSettings.ServerId;
                }
                catch (System.Exception ex)
                {
                    if (ex is FaultException
                        && DalsaTix.Common.Configuration.ApplicationSettings.IsOnPremiseMultitenantDeployment)
                    {
                        // The fault code name carries the numeric ErrorCode as text. Only the
                        // "tenant code matches no environment" fault, and only in an on-premise
                        // multitenant deployment, falls back to reading the server id from the
                        // tenant repository. GetTenantConnectionString raises that code when no
                        // connection string matches. Every other failure propagates unchanged.
                        if (((FaultException)ex).Code.Name == ((int)ErrorCode.Tenant_OpDB_GetTenant_TenantCodeNotMatchingAnyEnvironment).ToString(System.Globalization.CultureInfo.CurrentCulture))
                        {
                            /// Using suppress to avoid making this method require a transaction since
                            /// it should never be called in a transaction
                            string serverId = string.Empty;
                            try
                            {
                                using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
                                {
                                    serverId = RepositoryFactory.CreateTenantRepository().GetServerId();
                                    transaction.Complete();
                                }

                                return serverId;
                            }
                            catch (System.Exception)
                            {
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Server Identity.
        /// </summary>
        /// <returns>A <see cref="String"/> that identifies the Server.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string LicensingServerId
        {
            get
            {
                try
                {
                    // In a multitenant deployment the id always comes from the tenant repository,
                    // never from ServerSettings. ServerId uses the repository only as a fallback.
                    if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                    {
                        var serverId = string.Empty;
                        try
                        {
                            using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
                            {
                                serverId = RepositoryFactory.CreateTenantRepository().GetServerId();
                                transaction.Complete();
                            }

                            return serverId;
                        }
                        catch (System.Exception)
                        {
                            throw;
                        }
                    }

                    return ServerSettings.ServerId;
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the Server Name.
        /// </summary>
        /// <returns>A <see cref="String"/> that specifies the Server Name.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string ServerName
        {
            get
            {
                return ServerSettings.ServerName;
            }
        }

        /// <summary>
        /// Gets the Worker Task History retention settings for Server.
        /// </summary>
        /// <returns>A <see cref="Management.WorkerTaskHistorySettingsCollection"/> that holds the retention settings.</returns>
        [System.Runtime.Serialization.DataMember]
        public static Management.WorkerTaskHistorySettingsCollection WorkerTaskHistoryRetention
        {
            get
            {
                // Reads the server-level cache directly, without the tenant path that
                // ServerSettings takes.
                return GetServerSettingsFromCache().ServerEntity.WorkerTaskHistoryRetention;
            }
        }

        [System.Runtime.Serialization.DataMember]
        public static bool isSourceControlEnabled
        {
            get
            {
                // Multitenant goes through ServerSettings to get the tenant's copy. On-premise
                // reads the server settings cache directly.
                return DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment ? ServerSettings.IsSourceControlEnabled : GetServerSettingsFromCache().IsSourceControlEnabled;
            }
        }

        /// <summary>
        /// Gets the Server Security Key.
        /// </summary>
        /// <returns>A <see cref="string"/> that holds the Server Security Key.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string SecurityKey
        {
            get
            {
                var serverSettings = ServerSettings;
                var securityKey = serverSettings.ServerEntity.SecurityKey;
                // Only external key storage triggers retrieval. Otherwise the stored key is
                // returned as is, even when empty.
                if (serverSettings.ServerEntity.CustomSecureStorageProcesses != null
                    && serverSettings.ServerEntity.CustomSecureStorageProcesses.ExternalKeyStorage)
                {
                    if (string.IsNullOrEmpty(securityKey))
                    {
                        // An empty key runs the retrieval process. The result is written back into
                        // the cached settings, either the tenant entry or the server settings
                        // cache, so later reads find it filled in until that cache entry is
                        // replaced.
                        securityKey = GetSecurityKeyUsingCustomProcess(serverSettings.SystemSessionId, serverSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess);
                        serverSettings.ServerEntity.SecurityKey = securityKey;

                        if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                        {
                            var tenantCode = DalsaTix.Common.Configuration.ApplicationSettings.TenantCode;
                            var tenantGlobalSettings = GetTenantGlobalSettingsFromCache(tenantCode);
                            tenantGlobalSettings.ServerSettings = serverSettings;
                            DalsaTix.Common.Caching.TenantsCache.UpdateTenantToCache(tenantCode, tenantGlobalSettings);
                        }
                        else
                        {
                            DalsaTix.Common.Caching.ServerSettingsCache.UpdateItem(serverSettings);
                        }
                    }

                    return securityKey;
                }

                return ServerSettings.ServerEntity.SecurityKey;
            }
        }

        /// <summary>
        /// Gets the Server Settings.
        /// </summary>
        /// <returns>A <see cref="ServerSettings"/> that identifies the Server.</returns>
        [System.Runtime.Serialization.DataMember]
        public static ServerSettings ServerSettings
        {
            get
            {
                // A failure recorded by InitializeServerSettings is rethrown exactly once. The
                // field is cleared before the throw, so the next read tries the load again instead
                // of failing straight away.
                if (serverSettingsException != null)
                {
                    System.Exception ex = serverSettingsException;
                    serverSettingsException = null;
                    throw ex;
                }

                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    var tenantCode = DalsaTix.Common.Configuration.ApplicationSettings.TenantCode;
                    var tenantGlobalSettings = GetTenantGlobalSettingsFromCache(tenantCode);
                    // Tenant server settings are loaded from the core server service the first
                    // time a tenant needs them, then kept on that tenant's cache entry.
                    if (tenantGlobalSettings.ServerSettings == null)
                    {
                        var res = new ServerSettings();
                        using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                        {
                            res = factory.CreateChannel().GetServerSettings(string.Empty, false, true, false);
                        }

                        // The tenant entry is read again after the remote call, so the result is
                        // stored on the entry that is in the cache now, not on the one read before
                        // the call.
                        tenantGlobalSettings = GetTenantGlobalSettingsFromCache(tenantCode);
                        tenantGlobalSettings.ServerSettings = res;
                        DalsaTix.Common.Caching.TenantsCache.UpdateTenantToCache(tenantCode, tenantGlobalSettings);

                        return res;
                    }

                    return tenantGlobalSettings.ServerSettings;
                }

                return GetServerSettingsFromCache();
            }
        }

        /// <summary>
        /// Gets the Id of the Machine where the server is installed.
        /// </summary>
        /// <returns>A <see cref="short"/> that identifies the Id of Machine.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short MachineId
        {
            get
            {
                return MachineDetails.Id;
            }
        }

        /// <summary>
        /// Gets the Server License Tier Setting.
        /// </summary>
        /// <returns>A <see cref="string"/> that describes the Tier used by the License Server.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string LicenseTier
        {
            get
            {
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    var tenantCode = DalsaTix.Common.Configuration.ApplicationSettings.TenantCode;
                    var tenantGlobalSettings = GetTenantGlobalSettingsFromCache(tenantCode);
                    // The tier is read only when this tenant's server settings are already loaded.
                    // Otherwise null is returned and no load is triggered.
                    if ((tenantGlobalSettings.ServerSettings != null))
                    {
                        // An empty tier is fetched from the core server service and cached with
                        // the settings. If the service also returns an empty value, every read
                        // fetches again.
                        if (string.IsNullOrEmpty(tenantGlobalSettings.ServerSettings.LicenseTier))
                        {
                            using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                            {
                                var proxy = factory.CreateChannel();
                                tenantGlobalSettings.ServerSettings.LicenseTier = proxy.GetLicenseTier();
                            }

                            DalsaTix.Common.Caching.TenantsCache.UpdateTenantToCache(tenantCode, tenantGlobalSettings);
                        }

                        return tenantGlobalSettings.ServerSettings.LicenseTier;
                    }

                    return null;
                }
                else
                {
                    var serverSettings = GetServerSettingsFromCache();
                    if (serverSettings != null)
                    {
                        // Same rule as the tenant branch: an empty tier is fetched and written
                        // back to the server settings cache.
                        if (string.IsNullOrEmpty(serverSettings.LicenseTier))
                        {
                            using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                            {
                                var proxy = factory.CreateChannel();
                                serverSettings.LicenseTier = proxy.GetLicenseTier();
                            }

                            DalsaTix.Common.Caching.ServerSettingsCache.UpdateItem(serverSettings);
                        }

                        return serverSettings.LicenseTier;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the Server Machine Name.
        /// </summary>
        /// <returns>A <see cref="String"/> that identifies the Machine Name.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string MachineName
        {
            get
            {
                return MachineDetails.Name;
            }
        }

        /// <summary>
        /// Gets a DASOracleObjectFilter used to filter the list of database objects which are loaded from database.
        /// </summary>
        /// <returns>A <see cref="DASOracleObjectFilter"/> that identifies the Database Access Service Oracle Object Filter.</returns>
        public static Enumerations.DASOracleObjectFilter DASOracleObjectFilter
        {
            get
            {
                return ServerSettings.ServerEntity.DASOracleObjectFilter;
            }
        }

        /// <summary>
        /// Gets Database Retry Count.
        /// </summary>
        /// <returns>A <see cref="short"/> that specifies the DatabaseRetryCount.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short DatabaseRetryCount
        {
            get
            {
                return ServerSettings.DatabaseRetryCount;
            }
        }

        /// <summary>
        /// Gets Azure Cache Transient Retry Count.
        /// </summary>
        /// <returns>A <see cref="short"/> that specifies the Azure Cache Transient Retry Count.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short AzureCacheRetryCount
        {
            get
            {
                return ServerSettings.AzureCacheRetryCount;
            }
        }

        /// <summary>
        /// Gets Azure Storage Transient Retry Count.
        /// </summary>
        /// <returns>A <see cref="short"/> that specifies the Azure Storage Transient Retry Count.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short AzureStorageRetryCount
        {
            get
            {
                return ServerSettings.AzureStorageRetryCount;
            }
        }

        /// <summary>
        /// Gets the Machine details.
        /// </summary>
        /// <returns>A <see cref="Machine"/> that identifies the Machine.</returns>
        [System.Runtime.Serialization.DataMember]
        public static Machine MachineDetails
        {
            get
            {
                // A failure recorded by InitializeMachineDetails is rethrown once and cleared, so
                // the next read tries the load again.
                if (machineDetailsException != null)
                {
                    System.Exception ex = machineDetailsException;
                    machineDetailsException = null;
                    throw ex;
                }

                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    var tenantCode = DalsaTix.Common.Configuration.ApplicationSettings.TenantCode;
                    var tenantGlobalSettings = GetTenantGlobalSettingsFromCache(tenantCode);
                    // In multitenant mode machine details are cached on each tenant entry. The
                    // shared static field is also overwritten with the latest fetch.
                    if (tenantGlobalSettings.MachineDetails == null)
                    {
                        tenantGlobalSettings = GetTenantGlobalSettingsFromCache(tenantCode);
                      machineDetails = GetMachineDetails();
                        tenantGlobalSettings.MachineDetails = machineDetails;
                        DalsaTix.Common.Caching.TenantsCache.UpdateTenantToCache(tenantCode, tenantGlobalSettings);
                        return machineDetails;
                    }

                    return tenantGlobalSettings.MachineDetails;
                }

                // On-premise, the details are fetched once per process and kept in the static
                // field. A failed fetch leaves the field null and records the exception thrown
                // above.
                if (machineDetails == null)
                {
                    machineDetails = InitializeMachineDetails();
                }

                return machineDetails;
            }
        }

        /// <summary>
        /// Gets the Server System Session Id.
        /// </summary>
        /// <returns>A <see cref="string"/> that identifies the Server System Session Id.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string SystemSessionId
        {
            get
            {
                return ServerSettings.SystemSessionId;
            }
        }

        /// <summary>
        /// Gets whether to use the Business Calendar.
        /// </summary>
        /// <returns>A <see cref="bool"/> determining whether to use the Business Calendar.</returns>
        [System.Runtime.Serialization.DataMember]
        public static bool UseBusinessCalendar
        {
            get
            {
                return ServerSettings.UseBusinessCalendar;
            }
        }

        /// <summary>
        /// Gets the Server Installation Type.
        /// </summary>
        /// <returns>A <see cref="short"/> that describes the Installation Type of the Server.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short InstallationType
        {
            get
            {
                return installationType;
            }
        }

        /// <summary>
        /// Gets the  DB connection string for the main DB.
        /// </summary>
        /// <returns>A <see cref="string"/> that describes the connection string.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string MainDBConnectionString
        {
            get
            {
                // In multitenant mode the main, archive, audit and process intelligence strings
                // all resolve to the same tenant main connection string. Only the reporting
                // strings use their own maps.
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    return GetTenantConnectionString();
                }
                else
                {
                    return DalsaTix.Common.Configuration.ConfigSettings.GetAppSetting(ConfigSetting.MainDBConnectionString);
                    }
            }
        }

        /// <summary>
        /// Gets the  DB connection string for the Archive DB.
        /// </summary>
        /// <returns>A <see cref="string"/> that describes the connection string.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string ArchiveDBConnectionString
        {
            get
            {
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                   return GetTenantConnectionString();
                }
                else
                {
                    return DalsaTix.Common.Configuration.ConfigSettings.GetAppSetting(ConfigSetting.ArchiveDBConnectionString);
                }
            }
        }

        /// <summary>
        /// Gets the  DB connection string for the Audit DB.
        /// </summary>
        /// <returns>A <see cref="string"/> that describes the connection string.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string AuditDBConnectionString
        {
            get
            {
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    return GetTenantConnectionString();
                }
                else
                {
                    return DalsaTix.Common.Configuration.ConfigSettings.GetAppSetting(ConfigSetting.AuditDBConnectionString);
                }
            }
        }

        /// <summary>
        /// Gets the  DB connection string for the Reporting Staging DB.
        /// </summary>
        /// <returns>A <see cref="string"/> that describes the connection string.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string ReportingStagingConnectionString
        {
            get
            {
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    return GetTenantReportingStagingConnectionString();
                }
                else
                {
                    return DalsaTix.Common.Configuration.ConfigSettings.GetAppSetting(ConfigSetting.ReportingStagingDBConnectionString);
                }
            }
        }

        /// <summary>
        /// Gets the  DB connection string for the Reporting Main DB.
        /// </summary>
        /// <returns>A <see cref="string"/> that describes the connection string.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string ReportingMainConnectionString
        {
            get
            {
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    return GetTenantReportingMainConnectionString();
                }
                else
                {
                    return DalsaTix.Common.Configuration.ConfigSettings.GetAppSetting(ConfigSetting.ReportingMainDBConnectionString);
                }
            }
        }

        /// <summary>
        /// Gets the  DB connection string for the Process Intelligence DB.
        /// </summary>
        /// <returns>A <see cref="string"/> that describes the connection string.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string ProcessIntelligenceDBConnectionString
        {
            get
            {
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    return GetTenantConnectionString();
                }
                else
                {
                    return DalsaTix.Common.Configuration.ConfigSettings.GetAppSetting(ConfigSetting.ProcessIntelligenceDBConnectionString);
                }
            }
        }

        /// <summary>
        /// Gets the Server TaldeRo Customer Account session id.
        /// </summary>
        /// <returns>A <see cref="string"/> that identifies the Server Session Id.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string TaldeRoCustomerSessionId
        {
            get
            {
                return ServerSettings.ServerEntity.LimitedUserSessionId;
            }
        }

        /// <summary>
        /// Gets the indicator used to show record license usage in audit or not.
        /// </summary>
        /// <returns>a <see cref="bool"/> value indicating whether the record license usage should be tracked.</returns>
        [System.Runtime.Serialization.DataMember]
        public static bool AuditRecordLicenseUsage
        {
            get
            {
                return ServerSettings.ServerEntity.AuditRecordLicenseUsage;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show Activity Form with Action Bar or not.
        /// </summary>
        /// <value>The boolean value for designate where display the Action or not.</value>
        [System.Runtime.Serialization.DataMember]
        [CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InAction")]
        public static bool ActivityFormDisplayInActionBar
        {
            get
            {
                return ServerSettings.ServerEntity.ActivityFormDisplayInActionBar;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [allow process automation rule].
        /// </summary>
        ///  <value><c>true</c> if [allow process automation rule]; otherwise, <c>false</c>.</value>
        [System.Runtime.Serialization.DataMember]
        public static bool AllowRequestAutomationRule
        {
            get
            {
                return ServerSettings.ServerEntity.AllowRequestAutomationRule;
            }
        }

        /// <summary>
        /// Gets the recovery mode session id.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public static string RecoveryModeSessionId
        {
            get
            {
                return ServerSettings.ServerEntity.RecoveryModeSessionId;
            }
        }

        /// <summary>
        /// Gets the Process activity thread pool size for On-Premise or Multi-Tenant.
        /// </summary>
        /// <returns>a <see cref="short"/> value indicating the number of Process Activity processing threads.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short ProcessActivitiesThreadPoolSize
        {
            get
            {
                short threadPoolSize = 0;
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    threadPoolSize = DalsaTix.Common.Configuration.ApplicationSettings.ProcessActivitiesThreadPoolSize;
                }
                else
                {
                    threadPoolSize = ServerSettings.ProcActsThresholdPoolSize;
                }

                // Values outside 1 to 64 fall back to 4, including 0 for an unset value and
                // negatives. For example, 12 is used as is, while 0 or 80 become 4.
                if (threadPoolSize >= 1 && threadPoolSize <= 64)
                {
                    return threadPoolSize;
                }

                return 4;
            }
        }

        /// <summary>
        /// Gets the Process worker processing thread size for On-Premise or Multi-Tenant.
        /// </summary>
        /// <returns>a <see cref="short"/> value indicating the number of Process worker processing threads.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short ProcessWorkerThreadPoolSize
        {
            get
            {
                // Any positive configured value is used with no upper bound. Zero or a negative
                // value falls back to 4.
                if (DalsaTix.Common.Configuration.ApplicationSettings.SystemTaskThreadPoolSize > 0)
                {
                    return DalsaTix.Common.Configuration.ApplicationSettings.SystemTaskThreadPoolSize;
                }
                else
                {
                    return 4;
                }
            }
        }

        /// <summary>
        /// Gets the '1.5 To 1.8 upgrade' threads processing thread size for Multi-Tenant.
        /// </summary>
        /// <returns>a <see cref="short"/> value indicating the number of upgrade jobs processing threads.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short UpgradeJobsThreadPoolSize
        {
            get
            {
                // Any positive configured value is used with no upper bound. Zero or a negative
                // value falls back to 4.
                if (DalsaTix.Common.Configuration.ApplicationSettings.UpgradeJobsThreadPoolSize > 0)
                {
                    return DalsaTix.Common.Configuration.ApplicationSettings.UpgradeJobsThreadPoolSize;
                }
                else
                {
                    return 4;
                }
            }
        }

        /// <summary>
        /// Gets the Multi Tenant worker processing thread size for Multi-Tenant Shards(Tenants).
        /// </summary>
        /// <returns>a <see cref="short"/> value indicating the number of Process worker processing threads.</returns>
        public static short ProcessTenantWorkerThreadPoolSize
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Gets the Tenant Process activity auto thread pool size. Mainly for DC.
        /// </summary>
        /// <returns>a <see cref="short"/> value indicating the number of Process Activity processing threads.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short AutoActivitiesThreadPoolSize
        {
            get
            {
                short threadPoolSize = 0;
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    threadPoolSize = (short)DalsaTix.Common.Configuration.ApplicationSettings.AutoActivitiesThreadPoolSize;
                }
                else
                {
                    // On-premise, the first pool whose identity Id is 0 gives the size, and null
                    // entries or identities are skipped. With no match the size stays 0 and
                    // becomes the default 16 below.
                    if (ServerSettings.ThreadPool != null && ServerSettings.ThreadPool.Count > 0)
                    {
                        for (int i = 0; i < ServerSettings.ThreadPool.Count; i++)
                        {
                            if ((ServerSettings.ThreadPool[i] != null) && ServerSettings.ThreadPool[i].Identity != null && ServerSettings.ThreadPool[i].Identity.Id == 0)
                            {
                                threadPoolSize = ServerSettings.ThreadPool[i].Size;
                                break;
                            }
                        }
                    }
                }

                // Values below 1 or above 64 fall back to 16.
                if (threadPoolSize >= 1 && threadPoolSize <= 64)
                {
                    return threadPoolSize;
                }

                return 16;
            }
        }

        /// <summary>
        /// Gets the knowledge base thread pool size.
        /// </summary>
        /// <returns>a <see cref="short"/> value indicating the number of Process Activity processing threads.</returns>
        [System.Runtime.Serialization.DataMember]
        public static short KnowledgeBaseThreadPoolSize
        {
            get
            {
                // The initial 32 only matters on-premise when no pool matches. In a multitenant
                // deployment the configured value replaces it, and 0 there falls through to the
                // same default.
                short threadPoolSize = 32;
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    threadPoolSize = DalsaTix.Common.Configuration.ApplicationSettings.KnowledgeBaseThreadPoolSize;
                }
                else
                {
                    if (ServerSettings.ThreadPool != null && ServerSettings.ThreadPool.Count > 0)
                    {
                        for (int i = 0; i < ServerSettings.ThreadPool.Count; i++)
                        {
                            // The pool is matched by its exact, case-sensitive name. A renamed
                            // pool is not found, and the size then defaults to 32.
                            if ((ServerSettings.ThreadPool[i] != null) && ServerSettings.ThreadPool[i].Identity != null 
                                && ServerSettings.ThreadPool[i].Identity.Name == "Knowledge Base Thread Pool")
                            {
                                threadPoolSize = ServerSettings.ThreadPool[i].Size;
                                break;
                            }
                        }
                    }
                }

                if (threadPoolSize >= 1 && threadPoolSize <= 64)
                {
                    return threadPoolSize;
                }

                // Default
                return 32;
            }
        }

        /// <summary>
        /// Represents the Shard(Tenant) System SessionId.
        /// </summary>
        /// <returns>A <see cref="String"/> that describes the Shard(Tenant) System SessionId.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string TenantsSystemSessionId
        {
            get
            {
                // The id is fetched again only while it is blank, so an empty result from the
                // repository is retried on the next read.
                if (string.IsNullOrWhiteSpace(tenantsSystemSessionId))
                {
                    tenantsSystemSessionId = GetTenantDataCenterSystemSessionId();
                }

                return tenantsSystemSessionId;
            }
        }

        /// <summary>
        /// Represents the Master System SessionId.
        /// </summary>
        /// <returns>A <see cref="String"/> that describes the master System SessionId.</returns>
        [System.Runtime.Serialization.DataMember]
        public static string MasterTenantsSystemSessionId
        {
            get
            {
                // The cache holds the value. The static field is overwritten on every read and
                // only acts as a local.
                masterTenantsSystemSessionId = DalsaTix.Common.Caching.MasterTenantsCache.GetItem<string>();
                if (string.IsNullOrWhiteSpace(masterTenantsSystemSessionId))
                {
                    // An empty id is still added to the cache, but the blank check above sends the
                    // next read back to the repository.
                    masterTenantsSystemSessionId = GetMasterTenantsSystemSessionId();
                    DalsaTix.Common.Caching.MasterTenantsCache.AddItem(masterTenantsSystemSessionId);
                }

                return masterTenantsSystemSessionId;
            }
        }

        /// <summary>
        /// Gets the Azure Cloud Storage connection string used for the temporary storage of uploading big files.
        /// </summary>
        /// <value>A <see cref="string"/> that represents the Azure Cloud Storage connection string.</value>
        ///
        [System.Runtime.Serialization.DataMember]
        public static string AzureStorageConnectionString
        {
            get
            {
                var connectionString = string.Empty;
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    // Only multitenant deployments have a tenant storage account. On-premise this
                    // is always empty.
                    connectionString = GetTenantAzureStorageConnectionString();
                    return connectionString;
                }

                return connectionString;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to Enable Multilingual Processes..
        /// </summary>
        /// <value>The boolean value for Enable Multilingual Processes.</value>
        [System.Runtime.Serialization.DataMember]
        public static bool EnableMultilingualProcesses
        {
            get
            {
                return ServerSettings.ServerEntity.EnableMultilingualProcesses;
            }
        }

        /// <summary>
        /// Gets the authentication providers associated with the server.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public static Authentication.AuthenticationProviderCollection AuthenticationProviders
        {
            get
            {
                return ServerSettings.AuthenticationProviders;
            }
        }

        /// <summary>
        /// Gets the licensing deployment type.
        /// Environment name if the environment name is additional we will get the deployment name set in licensing
        /// if multi-tenant housing is updated for additional environments, we look at the DevEnvironment name we have running the DC 
        /// to find the license that is set for it to determine what deployment type we need to return. 
        /// This was needed for in the multi-tenant for additional environments.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public static string LicensingDeploymentType
        {
            get
            {
                // 'additional' is a marker rather than an environment, and the deployment name
                // stands in for it. For example, environment 'additional' with deployment 'Blue'
                // yields 'Blue', which is then matched against the tenant's additional
                // environments.
                var singleTenantEnvironmentName = DalsaTix.Common.Configuration.ApplicationSettings.EnvironmentName;
                if (singleTenantEnvironmentName == "additional")
                {
                    singleTenantEnvironmentName = DalsaTix.Common.Configuration.ApplicationSettings.DeploymentName;
                }

                if (ConfigSettings.IsAzure())
                {
                    try
                    {
                        if (singleTenantEnvironmentName != "live")
                        {
                            // For login, as tenant context is not establish yet, so get the environment mapped to deployment from tenant config.
                            if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Items["AzureTenantLicenseActivation"] != null)
                            {
                                return singleTenantEnvironmentName;
                            }

                            // A blank tenant code throws a UserException with
                            // Tenant_ApplicationSettings_TenantCodeMissing. The catch below turns
                            // that into the plain environment name.
                            var tenant = GlobalSettings.GetTenantGlobalSettingsFromCache(DalsaTix.Common.Configuration.ApplicationSettings.TenantCode).Tenant;
                            if ((tenant.TenantData.AdditionalEnvironments != null)
                                && tenant.TenantData.AdditionalEnvironments.Count > 0)
                            {
                                // Names are compared ignoring case. SingleOrDefault throws if two
                                // additional environments share a name, and that exception is not
                                // caught here.
                                var tenantEnvironment =
                                    tenant.TenantData.AdditionalEnvironments.SingleOrDefault(
                                        item =>
                                        string.Compare(item.EnvironmentIdentity.Name, singleTenantEnvironmentName, StringComparison.OrdinalIgnoreCase) == 0);

                                if (tenantEnvironment != null
                                    && tenantEnvironment.LicenseToUse != null
                                    && !string.IsNullOrWhiteSpace(tenantEnvironment.LicenseToUse.Name))
                                {
                                    // A license named 'Production', in any case, maps to 'live'.
                                    // Any other name is returned lowercased, so 'UAT' becomes
                                    // 'uat'. With no matching environment or no license name, the
                                    // environment name itself is returned.
                                    if (string.Equals(tenantEnvironment.LicenseToUse.Name, "Production", StringComparison.OrdinalIgnoreCase))
                                    {
                                        return "live";
                                    }
                                    else
                                    {
                                        return tenantEnvironment.LicenseToUse.Name.ToLowerInvariant();
                                    }
                                }
                            }
                        }
                    }
                    catch (DalsaTix.Common.ErrorHandling.UserException ex)
                    {
                        if (ex.ErrorCode == ErrorCode.Tenant_ApplicationSettings_TenantCodeMissing)
                        {
                            return singleTenantEnvironmentName;
                        }

                        throw ex;
                    }
                    catch (FaultException ex)
                    {
                        // A missing tenant config index record also falls back to the environment
                        // name. Other faults propagate.
                        if (ex.Code.Name == ((int)ErrorCode.TenantConfiguration_OpDB_TenantConfigIndexRecordNotFound).ToString(System.Globalization.CultureInfo.CurrentCulture))
                        {
                            return singleTenantEnvironmentName;
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                }

                return singleTenantEnvironmentName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to use Cloud OCR.
        /// </summary>
        /// <value>The boolean value for Cloud OCR Mode.</value>
        [System.Runtime.Serialization.DataMember]
        public static bool CloudOCRMode
        {
            get
            {
                return DalsaTix.Common.Configuration.ApplicationSettings.IsInCloudOCRMode;
            }
        }

        /// <summary>
        /// This will format the guid from the database format to the .Net Guid
        /// </summary>
        /// <param name="id">The id we want to format.</param>
        /// <returns>A <see cref = "string"/> representation of the id requested.</returns>
        public static string FormatGuid(string id)
        {
            // There is no validation: the id is prefixed as given. For example, 'A1B2' becomes
            // '0xA1B2', and null gives '0x'.
            return "0x" + id;
        }

        /// <summary>
        /// Method to get the Job View Access flag.
        /// </summary>
        /// <returns>bool true if job management should use saved views.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static bool GetJobViewAccess()
        {
            return ServerSettings.JobAccess;
        }

        /// <summary>
        /// To check if Digital assistant is enabled for server.
        /// </summary>
        public static bool IsDigitalAssistantEnabled()
        {
            return ServerSettings.ServerEntity.EnableDigitalAssistant;
        }

        /// <summary>Gets the type of storage where the documents are stored.
        /// Represents the BlobStorageType.
        /// </summary>
        /// <value>The storage type.</value>
        public static Enumerations.BlobStorageType GetBlobStorageType
        {
            get
            {
                return InternalGetBlobStorageType();
            }
        }

        /// <summary>
        /// Gets all the Tenant Connection records settings.
        /// </summary>
        /// <value>The TenantHistorySettings.</value>
        public static Tenants.TenantHistorySettings TenantHistorySettings
        {
            get
            {
                return DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment ? GetTenanatHistorySettingsFromCache() : null;
            }
        }

        /// <summary>
        /// Get the tenant code.
        /// </summary>
        /// <returns>Tenant code.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static string GetTenantCode()
        {
            var tenantCode = string.Empty;
            // RTTS multitenant deployments also carry a tenant code. All other deployments get an
            // empty string.
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment || DalsaTix.Common.Configuration.ApplicationSettings.IsRttsMultitenantDeployment)
            {
                tenantCode = DalsaTix.Common.Configuration.ApplicationSettings.TenantCode;
            }

            return tenantCode;
        }

        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static string GetTenantId()
        {
            var tenantId = string.Empty;
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment || DalsaTix.Common.Configuration.ApplicationSettings.IsRttsMultitenantDeployment)
            {
                // Loads the tenant entry first if it is not cached yet.
                tenantId = GetTenantGlobalSettingsFromCache(DalsaTix.Common.Configuration.ApplicationSettings.TenantCode).Tenant.Identity.Id;
            }

            return tenantId;
        }

        /// <summary>
        /// Gets the deployment type of tenant.
        /// </summary>
        /// <returns>Deployment Type.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static string GetDeploymentType()
        {
            return DalsaTix.Common.Configuration.ApplicationSettings.DeploymentType;
        }

        /// <summary>
        /// Gets the environment name for that particular deployment.
        /// </summary>
        /// <returns>Environment name.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static string GetEnvironmentName()
        {
            return DalsaTix.Common.Configuration.ApplicationSettings.EnvironmentName;
        }

        /// <summary>
        /// Gets the deployment type for Tenant/On-Prim from cache.
        /// </summary>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static DeploymentIdentity GetDeploymentTypeIdentity()
        {
            return GetDeploymentTypeFromCache();
        }

        /// <summary>
        /// Gets the Maximum Screen Capture Thumbnail Size.
        /// </summary>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static System.Drawing.Size GetMaxThumbnailSize()
        {
            var serverSettings = ServerSettings;
            // Note: Typically the Width will be the same and of no significance, so used Height instead.
            var maxThumbnailWidth = serverSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxHeight;
            // maxThumbnailWidth holds ThumbnailMaxHeight and becomes the Size height. The width
            // comes straight from ThumbnailMaxWidth.
            return new System.Drawing.Size(serverSettings.ServerEntity.CaptureThumbnailSettings.ThumbnailMaxWidth, (int)maxThumbnailWidth);
        }

        /// <summary>
        /// Gets the cebpm configuration settings.
        /// </summary>
        /// <returns>inner XML for cebpm settings node.</returns>
        public static string GetCEBPMConfigurationSettings()
        {
            var serverSettings = ServerSettings;
            if (serverSettings != null)
            {
                // CaptureSettings must be non-null, because StringReader throws on null. The first
                // CEBPM_Settings element, matched ignoring case, is returned whole. No match gives
                // an empty string.
                using (var stringReader = new System.IO.StringReader(serverSettings.CaptureSettings))
                {
                    using (var xmlReader = System.Xml.XmlReader.Create(stringReader, new System.Xml.XmlReaderSettings { IgnoreWhitespace = true }))
                    {
                        while (xmlReader.Read())
                        {
                            if ((xmlReader.NodeType == System.Xml.XmlNodeType.Element) &&
                                string.Compare(xmlReader.Name, "CEBPM_Settings", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                return xmlReader.ReadOuterXml();
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the Reporting Status.
        /// </summary>
        /// <returns>A <see cref="bool"/> that indicates whether reporting is enabled either at tenant or server level.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Ok")]
        public static bool GetReportingEnabled()
        {
            // Reporting is for Capture Services table enrichment, not needed for CloudOCRMode
            if (CloudOCRMode)
            {
                return false;
            }

            var serverSettings = ServerSettings;
            if (serverSettings != null)
            {
                var xmldoc = new System.Xml.XmlDocument();
                // LoadXml throws on null, empty or malformed CaptureSettings.
                xmldoc.LoadXml(serverSettings.CaptureSettings);
                var node = xmldoc.SelectSingleNode("//CEBPM_Settings/Common_Settings/ReportingSettings/Disabled");
                // The node stores "Disabled", so its value is inverted: 'true' gives false and
                // 'False' gives true. A missing node or empty text means reporting is enabled.
                // Convert.ToBoolean accepts only true or false, in any case; text such as '1'
                // throws FormatException.
                if (node != null)
                {
                    var innertext = node.InnerText;
                    if (!string.IsNullOrEmpty(innertext))
                    {
                        return !Convert.ToBoolean(innertext, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the Capture Global Setting.
        /// </summary>
        /// <returns>A <see cref="string"/> that describes the Capture Global Settings.</returns>
        public static string GetCaptureGlobalSettings()
        {
            // Multitenant and RTTS multitenant deployments never read server-level storage
            // settings. Azure, or hosted Azure blob storage, gets a synthesised Azure entry;
            // otherwise the tenant data center's settings are used.
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment
                || DalsaTix.Common.Configuration.ApplicationSettings.IsRttsMultitenantDeployment)
            {
                // Azure based deployment
                if (DalsaTix.Common.Configuration.ConfigSettings.IsAzure() || DalsaTix.Common.Configuration.ApplicationSettings.RttsUseHostedAzureBlobStorage)
                {
                    return GetAzureTenantCaptureStorageSettings();
                }
                else
                {
                    return GetOPMTTenantCaptureStorageSettings();
                }
            }
            else
            {
                // CloudOCR
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsInCloudOCRMode)
                {
                    // Cloud OCR mode takes precedence over any storage configured on the server.
                    return GetAzureTenantCaptureStorageSettings();
                }

                // OPMT
                var serverSettings = ServerSettings;
                // Server storage is used only when it lists at least one blob store. Otherwise a
                // default CaptureStorageSettings is serialised.
                if (serverSettings != null && serverSettings.ServerEntity.CaptureStorageSettings != null
                    && serverSettings.ServerEntity.CaptureStorageSettings.BlobStorageSettings != null && serverSettings.ServerEntity.CaptureStorageSettings.BlobStorageSettings.Count > 0)
                {
                    return serverSettings.ServerEntity.CaptureStorageSettings.ConvertToXml();
                }

                Core.Model.Capture.CaptureStorageSettings defaultStorageSettings = new Capture.CaptureStorageSettings();
                return defaultStorageSettings.ConvertToXml();
            }
        }

        /// <summary>
        /// Gets the Email Server Settings.
        /// </summary>
        /// <returns>A <see cref="Email.EmailServerSettings"/> that holds the email settings of the Server.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static Email.EmailServerSettings GetEmailServerSettings()
        {
            using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                // This always fetches fresh settings from the core server service; the cached
                // ServerSettings are not consulted.
                return factory.CreateChannel().GetServerSettings(string.Empty, false, true, false).ServerEntity.Email;
            }
        }

        /// <summary>
        /// Gets the SLA Status Indicators.
        /// </summary>
        /// <returns>The <see cref="SLAStatusCollection"/> of Collection of SLA Status Indicator that are to be included.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
        public static SLAStatusCollection GetSLAIndicators()
        {
            var includedIndicators = new SLAStatusCollection();
            var sortedStatusIndicators = new SLAStatusCollection();
            IOrderedEnumerable<SLAStatus> sortedIndicators = null;

            // iterate through all status indicators to get only included ones.
            foreach (var statusIndicator in ServerSettings.ServerEntity.SLA)
            {
                if (statusIndicator.IsIncluded)
                {
                    includedIndicators.Add(statusIndicator);
                }
            }

            // sort the included indicators based on their level
            if (includedIndicators.Count > 0)
            {
                // OrderBy is stable, so indicators with the same Level keep their configured
                // order. With nothing included the result is an empty collection, never null.
                sortedIndicators = includedIndicators.OrderBy(item => item.Level);
            }

            // convert the sorted indicators back to SLAStatusIndicatorCollection because we're returning that
            if (sortedIndicators != null)
            {
                sortedStatusIndicators.AddRange(sortedIndicators.ToList<SLAStatus>());
            }

            return sortedStatusIndicators;
        }

        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is valid for this method.")]
        [CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "builderInstallLocation", Justification = "This is valid for this method.")]
        [CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "Initialised", Justification = "This is valid for this method.")]
        [CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "This is valid for this method.")]
        public static string GetBuilderInstallLocation()
        {
            // Throws while the location is null or empty.
            if (string.IsNullOrEmpty(builderInstallLocation))
            {
                throw new System.Exception("builderInstallLocation has not been Initialised");
            }

            return builderInstallLocation;
        }

        public static short GetMaximumDirectIngestThreads()
        {
            var maximumDirectIngestThreads = (short)0;
            // Multitenant takes the tenant's configured value with no range check, so 0 is
            // returned as is. On-premise the limit is fixed at 5.
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                maximumDirectIngestThreads = GlobalSettings.GetTenantGlobalSettingsFromCache(DalsaTix.Common.Configuration.ApplicationSettings.TenantCode).Tenant.TenantData.MaximumDirectIngestThreads;
            }
            else
            {
                maximumDirectIngestThreads = 5;
            }

            return maximumDirectIngestThreads;
        }

        /// <summary>
        /// Helper method to retrieve the tenant connection string from the settings based on an environment. For multitenant system sessions this will
        /// return the tenant's live SQL database connection string. For multitenant dev systems this will look up the corresponding tenant environment
        /// and return the connection string that is mapped to it in settings.
        /// </summary>
        /// <returns>Tenant SQL database connection string.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        [CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        public static string GetTenantConnectionString()
        {
            var tenantConnectionString = string.Empty;
            var tenantCodeFromContext = DalsaTix.Common.Configuration.ApplicationSettings.TenantCode;
            var tenant = GetTenantGlobalSettingsFromCache(
                                     tenantCodeFromContext);
            // The key is '<environment>-<deployment>' in lower case. For example, environment
            // 'Live' with deployment 'Production' gives 'live-production', the key
            // GetConnectionstringsForTenant stores for the live environment.
            var connectionStringKey = GetConnectionStringKey(DalsaTix.Common.Configuration.ApplicationSettings.EnvironmentName, DalsaTix.Common.Configuration.ApplicationSettings.DeploymentName);
            try
            {
                tenantConnectionString = tenant.Tenant.MainConnectionStrings[connectionStringKey];
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                Logger.LogMessage("Exception in GetTenantConnectionString connectionStringKey :" + connectionStringKey, LogCategory.Error);
                // A missing key becomes Tenant_OpDB_GetTenant_TenantCodeNotMatchingAnyEnvironment.
                // ServerId depends on this code to fall back to the tenant repository.
                throw ExceptionHandler.CreateUserException(ErrorCode.Tenant_OpDB_GetTenant_TenantCodeNotMatchingAnyEnvironment, null);
            }

            return tenantConnectionString;
        }

        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public static string GetTenantAzureStorageConnectionString()
        {
            var storageAccountConnectionString = GetTenantGlobalSettingsFromCache(DalsaTix.Common.Configuration.ApplicationSettings.TenantCode).Tenant.StorageAccount.ConnectionString;
            return storageAccountConnectionString;
        }

        /// <summary>
        /// Helper method to retrieve the tenant reporting staging connection string from the settings based on an environment. For multitenant system sessions this will
        /// return the tenant's live reporting staging connection string. For multitenant dev systems this will look up the corresponding tenant environment
        /// and return the connection string that is mapped to it in settings.
        /// </summary>
        /// <returns>Tenant reporting staging database connection string.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "it is ok")]
        public static string GetTenantReportingStagingConnectionString()
        {
            var tenant = GetTenantGlobalSettingsFromCache(
                                     DalsaTix.Common.Configuration.ApplicationSettings.TenantCode);
            var connectionStringKey = GetConnectionStringKey(DalsaTix.Common.Configuration.ApplicationSettings.EnvironmentName, DalsaTix.Common.Configuration.ApplicationSettings.DeploymentName);
            // Unlike GetTenantConnectionString, a missing key here surfaces as the raw
            // KeyNotFoundException.
            var tenantConnectionString = tenant.Tenant.ReportingStagingConnectionStrings[connectionStringKey];
            return tenantConnectionString;
        }

        /// <summary>
        /// Helper method to retrieve the tenant connection string from the settings based on an environment. For multitenant system sessions this will
        /// return the tenant's live Reporting main database connection string. For multitenant dev systems this will look up the corresponding tenant environment
        /// and return the connection string that is mapped to it in settings.
        /// </summary>
        /// <returns>Tenant Reporting main database connection string.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "it is ok")]
        public static string GetTenantReportingMainConnectionString()
        {
            var tenantConnectionString = string.Empty;
            var tenant = GetTenantGlobalSettingsFromCache(
                                     DalsaTix.Common.Configuration.ApplicationSettings.TenantCode);
            // ReportingMainConnectionStrings is only filled by
            // GetConnectionStringsForWinAuthTenant. With any other authentication the tenant main
            // connection string is returned instead.
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsDatabaseWindowsAuthentication)
            {
                var connectionStringKey = GetConnectionStringKey(DalsaTix.Common.Configuration.ApplicationSettings.EnvironmentName, DalsaTix.Common.Configuration.ApplicationSettings.DeploymentName);
                tenantConnectionString = tenant.Tenant.ReportingMainConnectionStrings[connectionStringKey];
                
            }
            else
            {
                tenantConnectionString = GetTenantConnectionString();
            }
            

            return tenantConnectionString;
        }

        /// <summary>
        /// Checks with tenant datacenter whether the tenant has accees to designer service
        /// </summary>
        public static void CheckForDesignerAccess()
        {
            var tenantCode = DalsaTix.Common.Configuration.ApplicationSettings.TenantCode;

            var tenantIdentity = new Tenants.TenantIdentity();
            tenantIdentity.Code = tenantCode;

            using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
            {
                // Throws Tenant_OpDB_DesignerAccessRequired when the tenant data center denies
                // designer access; otherwise returns normally.
                if (!(factory.CreateChannel().DoesTenantHaveDesignerAccess(tenantIdentity)))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.Tenant_OpDB_DesignerAccessRequired, null);
                }
            }
        }

        /// <summary>
        /// Loads the server settings into the cache for on-premise deployments.
        /// </summary>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here")]
        public static void ReloadServerSettingsDuringUpgrade()
        {
            // Only fills an empty cache. Settings that are already cached are not refreshed.
            if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                GetServerSettingsFromCache();
            }
        }

        /// <summary>
        /// Checks Worker Task History is being recorded for a Worker Task Id.
        /// </summary>
        /// <param name="workerTaskType">The type of worker task to check.</param>
        /// <returns>A <see cref="bool"/> that identifies if a task is to be recorded.</returns>
        public static bool ShouldRecordWorkerTaskHistory(Enumerations.WorkerTaskType workerTaskType)
        {
            if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                Management.WorkerTaskHistorySettingsCollection onPremTaskHistory = WorkerTaskHistoryRetention;
                if (onPremTaskHistory != null && onPremTaskHistory.FirstOrDefault(x => x.TaskType == workerTaskType) != null)
                {
                    return true;
                }
            }
            else
            {
                // A task type is recorded when any entry names it. Multitenant reads the tenant
                // history settings; on-premise reads the server's retention list.
                Tenants.TenantWorkerTaskHistorySettingsCollection tasksHistorySettings = TenantHistorySettings.TasksToRecordHistory;
                if (tasksHistorySettings != null && tasksHistorySettings.FirstOrDefault(x => x.TaskType == workerTaskType) != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This method updates server settings in the cache.
        /// </summary>
        /// <param name="serverSettings">The server settings to update to the cache.</param>
        public static void UpdateServerSettingsCache(ServerSettings serverSettings)
        {
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                var tenantCode = DalsaTix.Common.Configuration.ApplicationSettings.TenantCode;
                var tenantGlobalSettings = GetTenantGlobalSettingsFromCache(tenantCode);
                tenantGlobalSettings.ServerSettings = serverSettings;
                DalsaTix.Common.Caching.TenantsCache.UpdateTenantToCache(tenantCode, tenantGlobalSettings);
            }
            else
            {
                DalsaTix.Common.Caching.ServerSettingsCache.UpdateItem(serverSettings);
            }
        }

        /// <summary>
        /// Checks whether to record Activity History.
        /// </summary>
        /// <returns>A <see cref="bool"/> that specifies whether to record Activity History.</returns>
        public static bool ShouldRecordActivityHistory()
        {
            // On-premise TenantHistorySettings is null, so activity history is never recorded
            // there. A retention of 0 or less also turns it off.
            if (TenantHistorySettings != null && TenantHistorySettings.AutoActivityHistoryRetentionPeriodInSeconds > 0)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Checks with Worker Task History is being recorded for a Worker Task Id.
        /// </summary>
        /// <param name="workerTaskType">The type of worker task to check.</param>
        /// <returns>A <see cref="bool"/> that identifies if a task is to be recorded.</returns>
        public static bool ShouldRecordSystemTaskHistory(Enumerations.WorkerTaskType workerTaskType)
        {
            // On-premise, system task history is never recorded; this always returns false there.
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                string systemTasksToRecord = DalsaTix.Common.Configuration.ApplicationSettings.SystemTasksHistoryToRecord;

                if (!String.IsNullOrEmpty(systemTasksToRecord))
                {
                    // The setting is a comma-separated list of numeric task types, where -1 means
                    // all, and entries are trimmed. For example, '3, 7' records type 7 but not
                    // type 5. The tenant history settings below are checked only if the list gives
                    // no match.
                    string[] systemTasksToRecordArr = systemTasksToRecord.Split(',');
                    if (systemTasksToRecordArr != null && systemTasksToRecordArr.Length > 0)
                    {
                        for (int i = 0; i < systemTasksToRecordArr.Length; i++)
                        {
                            if (systemTasksToRecordArr[i].Trim() == "-1" || systemTasksToRecordArr[i].Trim() == Convert.ToString((short)(workerTaskType), System.Globalization.CultureInfo.InvariantCulture))
                            {
                                return true;
                            }
                        }
                    }
                }

                Tenants.TenantWorkerTaskHistorySettingsCollection tasksHistorySettings = TenantHistorySettings.TasksToRecordHistory;
                if (tasksHistorySettings != null && tasksHistorySettings.FirstOrDefault(x => x.TaskType == workerTaskType) != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This method will returns the system level telemetry data settings based on the deployment type.
        /// </summary>
        /// <returns>A <see cref="bool"/> that specifies whether the telemetry data opt-out is enabled.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Must be method")]
        public static bool IsTelemetryOptOutSettingEnabled()
        {
            bool telemetryDataOptOut;
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                {
                    // In multitenant mode the opt-out is decided by the tenant data center, which
                    // is asked with the tenants system session id.
                    telemetryDataOptOut = factory.CreateChannel().IsTelemetryOptOutSettingEnabled(TenantsSystemSessionId);
                }
            }
            else
            {
                return ServerSettings.ServerEntity.TelemetryDataOptOut;
            }

            return telemetryDataOptOut;
        }

        /// <summary>
        /// Gets tenant code from CoreServicesLocation.
        /// </summary>
        /// <returns>Tenant code.</returns>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public static string GetTenantCodeFromCoreServicesLocation()
        {
            // CoreServicesLocation must be an absolute URI, or the Uri constructor throws.
            var url = new Uri(DalsaTix.Common.Configuration.ApplicationSettings.CoreServicesLocation);
            var host = url.Host;
            // The tenant code is the first DNS label, cut at its first hyphen. For example, host
            // abc-west.svc.local gives 'abc', and abc.svc.local gives 'abc'. A host with no dot is
            // returned whole, hyphens included.
            var indexOfDot = host.IndexOf(".", StringComparison.CurrentCulture);
            if (indexOfDot != -1)
            {
                host = host.Substring(0, indexOfDot);
                var hostArr = host.Split('-');
                if (hostArr.Length > 1)
                {
                    host = hostArr[0];
                }
            }
            
            return host;
        }

        public static Core.Model.Integration.GenerativeAI.AISettings GetAISettings(Core.Model.Enumerations.AIProviderType providerType)
        {
            Core.Model.Integration.GenerativeAI.AISettings aiSettings = null;
            // This provider type has no settings entry of its own. It reuses the guidance prompts
            // and JSON schemas of the AzureOpenAI entry, and yields null if there is none.
            if (providerType == Core.Model.Enumerations.AIProviderType.TungstenAI)
            {
                //Currently Only Azure Open AI Uses Prompts
                aiSettings = ServerSettings.ServerEntity.AISettings.Where(x => x.AIProviderType == Core.Model.Enumerations.AIProviderType.AzureOpenAI)?.Select(x => new Core.Model.Integration.GenerativeAI.AISettings()
                {
                    AIProviderType = providerType,
                    GuidancePrompts = x.GuidancePrompts,
                    JsonSchemas = x.JsonSchemas
                })?.FirstOrDefault();
            }
            else
            {
                // First throws InvalidOperationException when no entry has this provider type,
                // unlike the branch above.
                aiSettings = ServerSettings.ServerEntity.AISettings.Where(x => x.AIProviderType == providerType)?.First();
            }

           

            return aiSettings;
        }


        public static Core.Model.AIProxyServices.AIProxyService GetAIProxyService()
        {
            // Returns null unless a region is set and at least one proxy service is configured.
            // The region match is exact and case-sensitive, and First throws when no service has
            // that region.
            if (!string.IsNullOrWhiteSpace(ServerSettings.ServerEntity.AIProxyServiceRegion)
                && ServerSettings.ServerEntity.AIProxyServices!=null
                && ServerSettings.ServerEntity.AIProxyServices.Count>0)
            {
                return ServerSettings.ServerEntity.AIProxyServices.Where(x => x.Region == ServerSettings.ServerEntity.AIProxyServiceRegion)?.First();
            }
            return null;
        }

        


        /// <summary>
        /// Gets a value indicating whether to AIProxyService Use Async Calls..
        /// </summary>
        /// <value>The boolean value for AIProxyService Use Async Calls.</value>
        public static bool AIProxyServiceUseAsyncCalls
        {
            get
            {
                return ServerSettings.ServerEntity.AIProxyServiceUseAsyncCalls;
            }
        }





        /// <summary>
        /// Gets a Tenant's Global Settings from the Cache.
        /// </summary>
        /// <param name="tenantCode">The Tenant Code.</param>
        /// <returns>A <see cref="Tenants.TenantGlobalSettings"/> consisting of the Global Settings for the Tenant.</returns>
        private static Tenants.TenantGlobalSettings GetTenantGlobalSettingsFromCache(string tenantCode)
        {
            // A blank tenant code raises Tenant_ApplicationSettings_TenantCodeMissing, which
            // LicensingDeploymentType treats as "no tenant context". On a cache miss the tenant is
            // loaded from the tenant data center and cached.
            if (!string.IsNullOrWhiteSpace(tenantCode))
            {
                var tenantData = DalsaTix.Common.Caching.TenantsCache.GetTenantFromCache<Tenants.TenantGlobalSettings>(tenantCode);
                if (tenantData == null)
                {
                    tenantData = GetTenantFromDB(tenantCode);
                }

                return tenantData;
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.Tenant_ApplicationSettings_TenantCodeMissing, null);
            }
        }

        /// <summary>
        /// Reads the Capture Global Settings from Cache.
        /// </summary>
        /// <returns>A <see cref="string"/> that contains the Capture Global Settings XML.</returns>
        private static string GetCaptureGlobalSettingsFromCache()
        {
            // Capture XML, deployment type and tenant history settings are stored under fixed keys
            // in the same cache that holds the entries keyed by tenant code.
            return DalsaTix.Common.Caching.TenantsCache.GetTenantFromCache<string>("CaptureConfigurationXml");
        }

        /// <summary>
        /// Gets the deployment type for Tenant/On-Prim from cache.
        /// </summary>
        /// <returns>Deployment Type.</returns>
        private static DeploymentIdentity GetDeploymentTypeFromCache()
        {
            // The deployment type is fetched from the tenant data center on first use, then served
            // from the cache.
            DeploymentIdentity deploymentIdentity = DalsaTix.Common.Caching.TenantsCache.GetTenantFromCache<DeploymentIdentity>("DeploymentTypeCacheCode");
            if (deploymentIdentity == null)
            {
                using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                {
                    deploymentIdentity = factory.CreateChannel().GetDeploymentTypeForCache();
                }

                DalsaTix.Common.Caching.TenantsCache.AddTenantToCache("DeploymentTypeCacheCode", deploymentIdentity);
            }

            return deploymentIdentity;
        }

        /// <summary>
        /// Respnsible for getting fresh data from Database.
        /// </summary>
        /// <param name="tenantCode">The tenant code.</param>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        [CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
        [CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        [CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is needed")]
        private static Tenants.TenantGlobalSettings GetTenantFromDB(string tenantCode)
        {
            var tenantIdentity = new Tenants.TenantIdentity();
            Tenants.Tenant tenant = null;
            tenantIdentity.Code = tenantCode;
            using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
            {
                tenant = factory.CreateChannel().GetTenantForCache(tenantIdentity);
            }

            // The connection string maps are built before the entry is cached, so every cached
            // tenant already carries them. A null tenant raises Tenants_Tenant_DoesNotExist with
            // the tenant code.
            if (tenant != null)
            {
                Logger.LogMessage("After GetTenantForCache", LogCategory.Error);
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsDatabaseWindowsAuthentication)
                {
                    GetConnectionStringsForWinAuthTenant(tenant);
                }
                else
                {
                    GetConnectionstringsForTenant(tenant);
                        }

                var tenantGlobalSettings = new Tenants.TenantGlobalSettings();
                tenantGlobalSettings.Tenant = tenant;

                Logger.LogMessage("Before AddTenantToCache", LogCategory.Error);
                DalsaTix.Common.Caching.TenantsCache.AddTenantToCache(tenantCode, tenantGlobalSettings);

                return tenantGlobalSettings;
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.Tenants_Tenant_DoesNotExist, null, tenantCode);
            }
        }

        /// <summary>
        /// This builds the main and reporting staging maps from one template by substituting the
        /// environment and the schema. The live entry is keyed 'live-production', and each
        /// additional environment adds its own key. AdditionalEnvironments must be non-null here,
        /// because foreach over null throws.
        /// </summary>
        private static void GetConnectionstringsForTenant(Tenants.Tenant tenant)
        {
            tenant.ReportingStagingConnectionStrings = new Tenants.DeploymentConnectionStrings();
            tenant.MainConnectionStrings = new Tenants.DeploymentConnectionStrings();

            var connectionStringKey = GetConnectionStringKey("live", "Production");
            var connectionString = GetSchemaBasedTenantConnectionString(tenant.ConnectionString, null, "live");
            tenant.MainConnectionStrings.Add(connectionStringKey, connectionString);
            Logger.LogMessage("Connection for " + connectionStringKey, LogCategory.Error);

            connectionString = GetSchemaBasedTenantConnectionString(tenant.ConnectionString, null, "reportingstaginglive");
            tenant.ReportingStagingConnectionStrings.Add(connectionStringKey, connectionString);
            Logger.LogMessage("Connection for " + connectionStringKey, LogCategory.Error);

            foreach (var tenantEnvironment in tenant.TenantData.AdditionalEnvironments)
            {
                connectionStringKey = GetConnectionStringKey(tenantEnvironment.EnvironmentIdentity.Name.ToLowerInvariant(), tenantEnvironment.AssociatedDeploymentName);
                // The schema is the environment name in its original case, while the key uses the
                // name lowercased.
                connectionString = GetSchemaBasedTenantConnectionString(tenant.ConnectionString, tenantEnvironment, tenantEnvironment.EnvironmentIdentity.Name);

                tenant.MainConnectionStrings.Add(connectionStringKey, connectionString);
                Logger.LogMessage("Connection for " + connectionStringKey, LogCategory.Error);

                connectionString = GetSchemaBasedTenantConnectionString(tenant.ConnectionString, tenantEnvironment, "reportingstaging" + tenantEnvironment.EnvironmentIdentity.Name);
                tenant.ReportingStagingConnectionStrings.Add(connectionStringKey, connectionString);
                Logger.LogMessage("Connection for " + connectionStringKey, LogCategory.Error);
            }
        }

        /// <summary>
        /// Windows authentication also builds a reporting main map, derived from the template by
        /// renaming 'Main'. AdditionalEnvironments must be non-null here too.
        /// </summary>
        private static void GetConnectionStringsForWinAuthTenant(Tenants.Tenant tenant)
        {
            var connectionString = string.Empty;
            tenant.ReportingStagingConnectionStrings = new Tenants.DeploymentConnectionStrings();
            tenant.MainConnectionStrings = new Tenants.DeploymentConnectionStrings();
            tenant.ReportingMainConnectionStrings = new Tenants.DeploymentConnectionStrings();

            var connectionStringKey = GetConnectionStringKey("live", "Production");
            connectionString = GetWindowsDeploymentBasedTenantConnectionstring(tenant.ConnectionString, "Live", "Main");
            tenant.MainConnectionStrings.Add(connectionStringKey, connectionString);

            connectionString = GetWindowsDeploymentBasedTenantConnectionstring(tenant.ConnectionString, "Live", "Reporting_Staging");
            tenant.ReportingStagingConnectionStrings.Add(connectionStringKey, connectionString);

            connectionString = GetWindowsDeploymentBasedTenantConnectionstring(tenant.ConnectionString, "Live", "Reporting");
            tenant.ReportingMainConnectionStrings.Add(connectionStringKey, connectionString);

            foreach (var tenantEnvironment in tenant.TenantData.AdditionalEnvironments)
            {
                connectionStringKey = GetConnectionStringKey(tenantEnvironment.EnvironmentIdentity.Name.ToLowerInvariant(), tenantEnvironment.AssociatedDeploymentName);
                connectionString = GetWindowsDeploymentBasedTenantConnectionstring(tenant.ConnectionString, tenantEnvironment.EnvironmentIdentity.Name, "Main", true);
                tenant.MainConnectionStrings.Add(connectionStringKey, connectionString);

                connectionString = GetWindowsDeploymentBasedTenantConnectionstring(tenant.ConnectionString, tenantEnvironment.EnvironmentIdentity.Name, "Reporting_Staging", true);
                tenant.ReportingStagingConnectionStrings.Add(connectionStringKey, connectionString);

                connectionString = GetWindowsDeploymentBasedTenantConnectionstring(tenant.ConnectionString, tenantEnvironment.EnvironmentIdentity.Name, "Reporting", true);
                tenant.ReportingMainConnectionStrings.Add(connectionStringKey, connectionString);
            }
        }

        //// we use .ToLowerInvariant() as the connection string will have a key which is the environment name in lower case.  On premise will have "live" or any other environment that the user has added.
        //// tenant.MainConnectionStrings[connectionStringKey] throws KeyNotFoundException. Must catch and throw userException.
        [CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is needed")]
        private static string GetConnectionStringKey(string environmentName, string deploymentName)
        {
            // For example, ('Dev', 'Blue') gives 'dev-blue'. A null part concatenates as empty, so
            // (null, 'Blue') gives '-blue'.
            return (environmentName + "-" + deploymentName).ToLowerInvariant();
        }

        /// <summary>
        /// Responspible for initializing the server settings.
        /// </summary>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here")]
        private static ServerSettings InitializeServerSettings()
        {
            try
            {
                if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        return factory.CreateChannel().GetServerSettings(string.Empty, false, true, false);
                    }
                }
            }
            catch (System.Exception ex)
            {
                serverSettingsException = ex;
            }

            return null;
        }

        /// <summary>
        /// Responspible for initializing the machine details.
        /// </summary>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here")]
        private static Machine InitializeMachineDetails()
        {
            Machine machineDetails = null;
            try
            {
                if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    machineDetails = GetMachineDetails();
                }
            }
            catch (System.Exception ex)
            {
                machineDetailsException = ex;
            }

            return machineDetails;
        }

        /// <summary>
        /// Gets the Tenant DC System Session Id from the Datacenter.
        /// </summary>
        /// <returns>A <see cref="String"/> that contains the Tenant DC System Session Id.</returns>
        private static string GetTenantDataCenterSystemSessionId()
        {
            var tenantsSystemSessionId = string.Empty;

            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                /// Using suppress to avoid making this method require a transaction since
                /// it should never be called in a transaction
                try
                {
                    using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
                    {
                        tenantsSystemSessionId = RepositoryFactory.CreateTenantRepository().GetTenantsSystemSessionId();
                        transaction.Complete();
                    }
                }
                catch
                {
                    throw;
                }
            }

            return tenantsSystemSessionId;
        }

        /// <summary>
        /// Gets the Master Tenant DC System Session Id from the Datacenter.
        /// </summary>
        /// <returns>A <see cref="String"/> that contains the Tenant Master DC System Session Id.</returns>
        private static string GetMasterTenantsSystemSessionId()
        {
            var tenantsSystemSessionId = string.Empty;

            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                /// Using suppress to avoid making this method require a transaction since
                /// it should never be called in a transaction
                try
                {
                    using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
                    {
                        tenantsSystemSessionId = RepositoryFactory.CreateTenantConfigurationRepository().GetMasterTenantsSystemSessionId();
                        transaction.Complete();
                    }
                }
                catch
                {
                    throw;
                }
            }

            return tenantsSystemSessionId;
        }

        private static Tenants.MultiTenancySystemSettings GetMultiTenancySystemSettings()
        {
            Tenants.MultiTenancySystemSettings multiTenancySystemSettings = null;

            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                try
                {
                    using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
                    {
                        // Gets the MultiTenancy system settings.
                        multiTenancySystemSettings = RepositoryFactory.CreateTenantConfigurationRepository().GetSystemSettings();
                        transaction.Complete();
                    }
                }
                catch
                {
                    throw;
                }
            }

            return multiTenancySystemSettings;
        }

        /// <summary>
        /// Gets the tenant connection string for the given environment.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="tenantEnvironment">The tenant environment, or null for the live environment.</param>
        /// <param name="schema">The schema name.</param>
        internal static string GetSchemaBasedTenantConnectionString(string connectionString, Tenants.TenantEnvironment tenantEnvironment, string schema)
        {
            // Only a null environment, or one named exactly 'live' (case-sensitive), is treated as
            // live, and then the '_{DevEnvironment}' suffix is removed.
            var environmentName = tenantEnvironment == null ? "live" : tenantEnvironment.EnvironmentIdentity.Name;
            if (environmentName == "live")
            {
                connectionString = connectionString.Replace("_{DevEnvironment}", string.Empty);
            }
            else
            {
                // With template 'T1_{DevEnvironment}': a separate database for 'Test' gives
                // 'T1_Test'. A shared database pointing at 'Staging' gives 'T1_Staging'. One
                // pointing at 'Production' (any case), or at nothing, gives 'T1'.
                if (tenantEnvironment.SeparateDatabase)
                {
                    connectionString = connectionString.Replace("_{DevEnvironment}", "_" + tenantEnvironment.EnvironmentIdentity.Name);
                }
                else
                {
                    var databaseName = (tenantEnvironment.DatabaseToUse != null ? tenantEnvironment.DatabaseToUse.Name : string.Empty);
                    databaseName = (string.Compare(databaseName, "Production", StringComparison.OrdinalIgnoreCase) == 0 ? string.Empty : databaseName);

                    if (!string.IsNullOrWhiteSpace(databaseName))
                    {
                        connectionString = connectionString.Replace("_{DevEnvironment}", "_" + databaseName);
                    }
                    else
                    {
                        connectionString = connectionString.Replace("_{DevEnvironment}", string.Empty);
                    }
                }
            }

            // Every '{Schema}' occurrence is replaced. A template without that placeholder keeps
            // only the suffix substitution.
            connectionString = connectionString.Replace("{Schema}", schema);
            return connectionString;
        }

        private static string GetWindowsDeploymentBasedTenantConnectionstring(string connectionString, string devEnvironmentName, string schema, bool devEnv=false)
        {
            // The template names the main database, and the reporting databases are derived by
            // replacing every 'Main' anywhere in the string. The template must therefore contain
            // 'Main' only in the database name. For example, 'T1_Main_{DevEnvironment}' with
            // schema 'Reporting' and dev environment 'Test' gives 'T1_Reporting_Test'. Live uses
            // '_Live'. An unrecognised schema returns the template untouched, placeholder
            // included.
            if (schema == "Main")
            {
                if (!devEnv)
                {
                    connectionString = connectionString.Replace("_{DevEnvironment}", "_Live");
                }
                else
                {
                    connectionString = connectionString.Replace("_{DevEnvironment}", "_"+ devEnvironmentName);
                }
            }
            else
            {
                if (schema == "Reporting")
                {
                    if (!devEnv)
                    {
                        connectionString = connectionString.Replace("_{DevEnvironment}", "_Live");
                        connectionString = connectionString.Replace("Main", "Reporting");
                    }
                    else
                    {
                        connectionString = connectionString.Replace("_{DevEnvironment}", "_" + devEnvironmentName);
                        connectionString = connectionString.Replace("Main", "Reporting");
                    }
                }
                else
                {
                    if (schema == "Reporting_Staging")
                    {
                        if (!devEnv)
                        {
                            connectionString = connectionString.Replace("_{DevEnvironment}", "_Live");
                            connectionString = connectionString.Replace("Main", "Reporting_Staging");
                        }
                        else
                        {
                            connectionString = connectionString.Replace("_{DevEnvironment}", "_" + devEnvironmentName);
                            connectionString = connectionString.Replace("Main", "Reporting_Staging");
                        }
                    }
                }
            }

            return connectionString;
        }

        private static Machine GetMachineDetails()
        {
            Machine machineDetails = null;
            using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                    machineDetails = factory.CreateChannel().GetMachineDetails(string.Empty, false);
            }

            return machineDetails;
        }

        private static string GetAzureTenantCaptureStorageSettings()
        {
            Capture.CaptureStorageSettings captureStorageSettings = new Capture.CaptureStorageSettings();
            Capture.BlobStorageSettings blobStorageSettings = new Capture.BlobStorageSettings();
            // The synthesised settings always hold a single Azure store with Id '1'.
            blobStorageSettings.Id = Convert.ToString((short)1, System.Globalization.CultureInfo.InvariantCulture);
            blobStorageSettings.StorageType = Enumerations.BlobStorageType.Azure;

            // Cloud OCR uses its own blob connection string and the fixed 'cloudocrdocuments'
            // container. Otherwise the tenant's storage account is used, and no container is set
            // here.
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsInCloudOCRMode)
            {
                blobStorageSettings.AzureSettings.AccountConnectionString = DalsaTix.Common.Configuration.ApplicationSettings.OCRBlobStorageConnectionString;
                blobStorageSettings.AzureSettings.ContainerName = "cloudocrdocuments";
            }
            else
            {
                blobStorageSettings.AzureSettings.AccountConnectionString = GetTenantAzureStorageConnectionString();
            }
            captureStorageSettings.BlobStorageSettings.Add(blobStorageSettings);

            return captureStorageSettings.ConvertToXml();
        }

        private static string GetOPMTTenantCaptureStorageSettings()
        {
            var captureSettings = GetCaptureGlobalSettingsFromCache();
            // The result is cached under a fixed key. An empty result is fetched again on the next
            // call.
            if (string.IsNullOrWhiteSpace(captureSettings))
            {
                using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                {
                    captureSettings = factory.CreateChannel().GetCaptureStorageSettings(TenantsSystemSessionId).ConvertToXml();
                    DalsaTix.Common.Caching.TenantsCache.AddTenantToCache("CaptureConfigurationXml", captureSettings);
                }
            }

            return captureSettings;
        }

        private static Enumerations.BlobStorageType InternalGetBlobStorageType()
        {
            var storageType = Enumerations.BlobStorageType.SQLServer;

            var captureSettings = GetCaptureGlobalSettings();
            // The type defaults to SQL Server when there is no capture XML or no BlobStorage node.
            // The node must carry a Type attribute. Enum.Parse accepts a member name in exact case
            // or a numeric value, and throws ArgumentException for anything else.
            if (!string.IsNullOrWhiteSpace(captureSettings))
            {
                var xmldoc = new System.Xml.XmlDocument();
                xmldoc.LoadXml(captureSettings);
                var node = xmldoc.SelectSingleNode("//CaptureConfiguration/BlobStorageConfiguration/BlobStorage");
                if (node != null)
                {
                    var storageTypeString = node.Attributes["Type"].Value;
                    storageType = (Enumerations.BlobStorageType)Enum.Parse(typeof(Enumerations.BlobStorageType), storageTypeString);
                }
            }

            return storageType;
        }

        private static ServerSettings GetServerSettingsFromCache()
        {
            // In a multitenant deployment InitializeServerSettings returns null without calling
            // the service. The tenant branch of ServerSettings is the path that loads per-tenant
            // settings.
            var serverSettings = DalsaTix.Common.Caching.ServerSettingsCache.GetItem<ServerSettings>();
            if (serverSettings == null)
            {
                serverSettingsException = null;
                serverSettings =  InitializeServerSettings();
                // InitializeServerSettings stores its exception in serverSettingsException and
                // returns null. Checking the field before AddItem keeps a failed load out of the
                // cache. The field is left set here, so the next ServerSettings read throws it
                // once more and clears it.
                if (serverSettingsException != null)
                {
                    throw serverSettingsException;
                }

                DalsaTix.Common.Caching.ServerSettingsCache.AddItem(serverSettings);
            }
            return serverSettings;
        }

        private static string GetSecurityKeyUsingCustomProcess(string sessionId, Processes.ProcessIdentity templateProcess)
        {
            using (var factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                    return factory.CreateChannel().GetSecurityKeyUsingCustomProcess(sessionId, templateProcess);
            }
        }

        /// <summary>
        /// Responspible for initializing the Tenant History Settings.
        /// </summary>
        [CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here")]
        private static Tenants.TenantHistorySettings InitializeTenantHistorySettings()
        {
            try
            {
                if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                {
                    // Get the Tenant history settings
                    using (var factory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                    {
                        return factory.CreateChannel().GetTenantHistorySettings(TenantsSystemSessionId);
                    }
                }
            }
            catch (System.Exception ex)
            {
                tenantHistorySettingsException = ex;
            }

            return null;
        }

        private static Tenants.TenantHistorySettings GetTenanatHistorySettingsFromCache()
        {
            var historySettings = DalsaTix.Common.Caching.TenantsCache.GetTenantFromCache<Tenants.TenantHistorySettings>("TenantHistorySettings");
            if (historySettings == null)
            {
                tenantHistorySettingsException = null;
                historySettings = InitializeTenantHistorySettings();
                // A failed load is thrown before AddTenantToCache, so a null result from a failed
                // load is not cached.
                if (tenantHistorySettingsException != null)
                {
                    throw tenantHistorySettingsException;
                }

                DalsaTix.Common.Caching.TenantsCache.AddTenantToCache("TenantHistorySettings", historySettings);
            }

            return historySettings;
        }

        /// <summary>
        /// Gets the Sites forms ACL list.
        /// </summary>
        /// <returns>A <see cref="string"/> that defines where the Sites access control list.</returns>
        [System.Runtime.Serialization.DataMember]
        public static DalsaTix.Core.Model.Server.CustomFormAclCollection CustomFormsAcl
        {
            get
            {
                return ServerSettings.ServerEntity.CustomFormsAcl;
            }
        }

        /// <summary>
        /// Each field holds the last failure of its initializer, so the failure reaches a caller
        /// instead of a null being cached.
        /// </summary>
        private static System.Exception serverSettingsException = null;
        private static System.Exception tenantHistorySettingsException = null;
        private static System.Exception machineDetailsException = null;
        private static Machine machineDetails = null;
        private static short installationType = 0;
        private static string builderInstallLocation = string.Empty;
    }
}
