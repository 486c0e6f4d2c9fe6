/*
 * These tests drive tenant configuration and tenant service operations, either by direct calls or
 * through SDK clients that reach in-process listeners, against a recording database whose answers
 * come from in-memory store rows. Most tests build rows with Master, host endpoints with
 * CoreServiceListener, route the recording database to the rows with Run, and then assert on
 * stored rows, recorded calls or fault codes. The tests share static state: the master tenants'
 * cache, ApplicationSettings' settings dictionary, GlobalSettings' system session field and
 * HttpContext.Current. Each test restores whatever it sets, in a finally block or a disposer, and
 * the constructor and Dispose reset dependency injection and the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;
using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;

namespace Tests.CoreServices
{
    /// <summary>
    /// 007's tenant configuration operations for the master tenants' system session, on 017's tenant configuration
    /// repository over the recording database (the TENANT row of one tenant, its live status kept as written), the
    /// deployment's tenant service hosted here. Through the SDK (002) as its clients call it, on rows that the store keeps as
    /// SQL Server does: database servers and all tenants' statuses for the management service's administrator and a user who
    /// is not one, a deployment's tenant data for the deployment's system session; the data center's deployment's service
    /// profiles, licence, history, environments and trace logging as the management service asks for them; the worker task types.
    /// </summary>
    [Collection("Repositories")]
    public sealed class TenantConfigurationTests : IDisposable
    {
        /// <summary>
        /// Each id below is a hex string that BinaryConverter turns into the bytes stored in rows;
        /// Session is the session the constructor puts in the master tenants' cache.
        /// </summary>
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30386";
        /// <summary>
        /// The tenant T86, whose row Master and Database both give.
        /// </summary>
        private const string Tenant = "1A2B3C4D5E6F40718293A4B5C6D7E886";
        /// <summary>
        /// Administrator and Clerk are resource ids, and Master pairs each with the logged-on
        /// session that follows it.
        /// </summary>
        private const string Administrator = "2A2B3C4D5E6F40718293A4B5C6D7E886";
        private const string Clerk = "3A2B3C4D5E6F40718293A4B5C6D7E886";
        private const string AdministratorSession = "4A2B3C4D5E6F40718293A4B5C6D7E886";
        private const string ClerkSession = "5A2B3C4D5E6F40718293A4B5C6D7E886";
        /// <summary>
        /// Id of a second tenant row, T85, which one test inserts while it is still being created.
        /// </summary>
        private const string Creating = "6A2B3C4D5E6F40718293A4B5C6D7E886";
        /// <summary>
        /// The database server DB0, which every tenant row names as its DB_SERVER_ID.
        /// </summary>
        private const string Server = "7A2B3C4D5E6F40718293A4B5C6D7E886";
        /// <summary>
        /// Serves as the data center's id, its storage account's id and its system session, so
        /// tests pass it wherever the data center's session is asked for.
        /// </summary>
        private const string DataCenter = "8A2B3C4D5E6F40718293A4B5C6D7E886";
        /// <summary>
        /// Faults that come through the SDK client carry this error code's name, while the core
        /// service's own faults, compared elsewhere, carry its number.
        /// </summary>
        private static readonly string Refused = ErrorCode.SystemManagement_InvalidOperationForCurrentUser.ToString();

        /// <summary>The TENANT row's live status, as the repository last wrote it.</summary>
        private short status = (short)TenantStatus.Creating; // as 007's AddTenant leaves it while its create action runs

        /// <summary>
        /// Starts each test with no dependency injection set up and with Session in the master
        /// tenants' cache.
        /// </summary>
        public TenantConfigurationTests()
        {
            DependencyInjector.Uninitialize();
            MasterTenantsCache.AddItem(Session);
        }

        /// <summary>
        /// Undoes the constructor so that no cache item or injected dependency reaches the next
        /// test in the collection.
        /// </summary>
        public void Dispose()
        {
            MasterTenantsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        /// <summary>
        /// Each status update is written to LIVE_STATUS and is also sent to the deployment's tenant
        /// service.
        /// </summary>
        [Fact]
        public void ATenantJustAddedIsSetInactiveAndActiveAgain()
        {
            // Records the status field after each call, so the order of the writes can be checked.
            var statuses = new System.Collections.Generic.List<short>();
            // This address matches the live host name that Database gives for the tenant's data
            // center, so the service's calls land on this listener.
            using (var deployment = new CoreServiceListener("http://localhost:18486/t86/Services/Sdk/").Host<ITenantService>("TenantService"))
            using (this.Database())
            {
                foreach (TenantStatus next in new[] { TenantStatus.InActive, TenantStatus.Active })
                {
                    // A fresh service each time: only the database callbacks and the listener
                    // carry state from one call to the next.
                    new TenantConfigurationService().UpdateTenantEnvironmentStatus(Session, new TenantIdentity { Id = Tenant }, string.Empty, next);
                    statuses.Add(status);
                }

                // One call to the deployment per status change.
                Assert.Equal(2, deployment.CallsOf("UpdateTenantEnvironmentStatus").Count);
            }

            // The writes follow the requested order, InActive and then Active.
            Assert.Equal(new[] { (short)TenantStatus.InActive, (short)TenantStatus.Active }, statuses);
        }

        /// <summary>
        /// Without a listener at the live host, the call to the deployment fails and the status
        /// must not be written.
        /// </summary>
        [Fact]
        public void AStatusChangeTheDeploymentDoesNotTakeLeavesTheTenantsStatusAsItWas()
        {
            // No deployment answers at the tenant's address: the connection is refused.
            using (this.Database())
            {
                // ThrowsAny also accepts subclasses of FaultException, such as the fault raised
                // when the connection is refused.
                Assert.ThrowsAny<FaultException>(() => new TenantConfigurationService().UpdateTenantEnvironmentStatus(Session, new TenantIdentity { Id = Tenant }, string.Empty, TenantStatus.InActive));
            }

            // The field still holds its initial Creating value, so no LIVE_STATUS write reached
            // Database's Changed callback.
            Assert.Equal((short)TenantStatus.Creating, status);
        }

        [Fact]
        public void ADatabaseServerTheAdministratorAddsIsReadUpdatedAndDeletedByHimAndRefusedToAUserWhoIsNotOne()
        {
            // The SDK client goes through the listener below to the core service, while core is
            // also called directly by the listener's handlers.
            var master = Master();
            var sdk = new Agility.Sdk.Services.TenantConfigurationService();
            var core = new TenantConfigurationService();
            // The management service's AES key, as an installed one is configured with.
            Settings["AesKey"] = CryptoHelper.GenerateSecurityKey();
            // The finally block removes the key even if an assertion fails, so no later test reads
            // it.
            try
            {
                // Each handler casts the arguments by position (session first, then the model) and
                // returns null for operations that give nothing back.
                using (new CoreServiceListener().Host<ITenantConfigurationService>("TenantConfigurationService")
                    .On("AddDBServer", a => { core.AddDBServer((string)a[0], (TenantDBServer)a[1]); return null; })
                    .On("GetTenantDBServers", a => core.GetTenantDBServers((string)a[0]))
                    .On("GetDBServer", a => core.GetDBServer((string)a[0], (TenantDBServerIdentity)a[1]))
                    .On("UpdateDBServer", a => { core.UpdateDBServer((string)a[0], (TenantDBServer)a[1]); return null; })
                    .On("DeleteDBServer", a => { core.DeleteDBServer((string)a[0], (TenantDBServerIdentity)a[1]); return null; }))
                using (Run(master))
                {
                    // Both passwords are known here so that the stored, encrypted values can be
                    // decrypted and compared at the end.
                    var server = new Agility.Sdk.Model.Tenants.TenantDBServer { AzureDBServer = "db1.local", DBCreator = "creator", DBCreatorPassword = "Cr3ator!", LoginCreator = "login", LoginCreatorPassword = "L0gin!", DatabaseServerType = (short)DatabaseServerType.Local };
                    server.TenantDBServerIdentity.Name = "DB1";
                    // The clerk's session belongs to a standard resource, so the add is refused.
                    Assert.Equal(Refused, Fault(() => sdk.AddDBServer(ClerkSession, server)));
                    // The refusal comes before any write: DB0 is still the only row.
                    Assert.Single(master["TENANT_DB_SERVER"]);
                    sdk.AddDBServer(AdministratorSession, server);

                    // The list gives identities only; the full server is read by its identity.
                    var identity = sdk.GetTenantDBServers(AdministratorSession).Single(s => s.Name == "DB1");
                    server = sdk.GetDBServer(AdministratorSession, identity);
                    // The name comes back as stored, while the password comes back masked with
                    // asterisks.
                    Assert.Equal("db1.local ***************", server.AzureDBServer + " " + server.DBCreatorPassword);
                    // Only the host name changes; the masked passwords are sent back as they were
                    // read.
                    server.AzureDBServer = "db2.local";
                    sdk.UpdateDBServer(AdministratorSession, server);

                    // The row is found by name because its id was created by the add.
                    var stored = master["TENANT_DB_SERVER"].Single(r => (string)r["NAME"] == "DB1");
                    // The salt is derived from the server's id, and the key comes from the
                    // settings set above, so decrypting needs both.
                    string salt = PasswordEncryption.GetAesSaltValue(identity.Id);
                    // Both passwords still decrypt to their originals, so sending back the masked
                    // values did not overwrite them.
                    Assert.Equal("db2.local Cr3ator! L0gin!", stored["AZURE_DB_SERVER"] + " " + PasswordEncryption.Decrypt((string)stored["DB_CREATOR_PASSWORD"], salt, Settings["AesKey"]) + " " + PasswordEncryption.Decrypt((string)stored["LOGIN_CREATOR_PASSWORD"], salt, Settings["AesKey"]));
                    // Deleting is refused to the clerk like adding, and then the administrator's
                    // delete goes through.
                    Assert.Equal(Refused, Fault(() => sdk.DeleteDBServer(ClerkSession, identity)));
                    sdk.DeleteDBServer(AdministratorSession, identity);
                }
            }
            finally
            {
                // Removes the key set at the start of the test.
                Settings.TryRemove("AesKey", out string key);
            }

            // After the delete, only the DB0 row that Master added is left.
            Assert.Equal("DB0", Assert.Single(master["TENANT_DB_SERVER"])["NAME"]);
        }

        [Fact]
        public void TheStatusesOfAllTenantsAreSetAndOneStillBeingCreatedKeepsItsStatus()
        {
            // T85 is still being created: only the management service knows it, its deployment does not yet.
            var master = Master();
            // Inserting at index 0 lists T85 before T86, so it is handled first and its failure
            // must not stop T86's update.
            master["TENANT"].Insert(0, TenantRow(Creating, "T85", TenantStatus.Creating));
            // One snapshot per change, for example "T85:<Creating> T86:<InActive>" after the first
            // change.
            var statuses = new List<string>();
            // The deployment answers TenantNotFound for T85, which it does not know yet, and
            // accepts every other tenant.
            using (var deployment = new CoreServiceListener("http://localhost:18486/t86/Services/Sdk/").Host<ITenantService>("TenantService")
                .On("UpdateTenantEnvironmentStatus", a => ((Agility.Sdk.Model.Tenants.Tenant)a[1]).Identity.Id == Creating ? throw ExceptionHandler.ProcessExceptionAsFault(ExceptionHandler.CreateUserException(ErrorCode.TenantNotFound, null), true) : null))
            using (new CoreServiceListener().Host<ITenantConfigurationService>("TenantConfigurationService")
                .On("UpdateTenantStatuses2", a => { new TenantConfigurationService().UpdateTenantStatuses2((string)a[0], (TenantUpgradeOption)a[1], (TenantStatus)a[2]); return null; }))
            using (Run(master))
            {
                // The first change sets every tenant InActive; the second sets the production ones
                // Active.
                foreach (var change in new[] { Tuple.Create(TenantUpgradeOption.All, TenantStatus.InActive), Tuple.Create(TenantUpgradeOption.Production, TenantStatus.Active) })
                {
                    // The SDK takes the option and the status as shorts.
                    new Agility.Sdk.Services.TenantConfigurationService().UpdateTenantStatuses2(AdministratorSession, (short)change.Item1, (short)change.Item2);
                    // Reads LIVE_STATUS from the store after each change, in row order.
                    statuses.Add(string.Join(" ", master["TENANT"].Select(t => t["CODE"] + ":" + Convert.ToInt16(t["LIVE_STATUS"]))));
                }

                // T86 reaches the deployment once per change; T85's refused calls are not counted.
                Assert.Equal(2, deployment.CallsOf("UpdateTenantEnvironmentStatus").Count(a => ((Agility.Sdk.Model.Tenants.Tenant)a[1]).Identity.Id == Tenant));
            }

            // T85 keeps Creating through both changes, while T86 goes to InActive and then to
            // Active.
            Assert.Equal(new[] { $"T85:{(short)TenantStatus.Creating} T86:{(short)TenantStatus.InActive}", $"T85:{(short)TenantStatus.Creating} T86:{(short)TenantStatus.Active}" }, statuses);
        }

        [Fact]
        public void TheDeploymentDataThatTheManagementServiceSendsIsStoredAndTheDeploymentReadsItsTenantBack()
        {
            // The deployment's tenant row, its administrator and licence its own.
            const string DeploymentSession = "5D1E2F3A4B5C46E8A9B7C6D5E4F30386";
            // A separate store holding only the deployment's TENANT row, with the administrator
            // and licence that the update must keep.
            var deployment = new JobLifecycleTests.Store("TENANT");
            deployment["TENANT"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["ID"] = BinaryConverter.ConvertStringToByte(Tenant), ["CODE"] = "T86", ["DESCRIPTION"] = "Claims", ["ADMINISTRATOR_USER_ID"] = "admin@t86", ["ADMINISTRATOR_RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Administrator), ["DATA_XML"] = XmlConverter.ConvertToXml(new TenantData()), ["STATUS"] = (short)TenantStatus.Active, ["EXPIRY_DATE"] = DBNull.Value, ["LICENSE"] = "T86-LICENCE", ["DATE_STARTED"] = DBNull.Value, ["LAST_MODIFIED_DATE"] = DateTime.Now, ["LAST_MODIFIED_USER"] = "admin", ["CONN_STRING"] = string.Empty, ["DB_SERVER_ID"] = BinaryConverter.ConvertStringToByte(Server), ["STORAGE_CONN_STRING"] = string.Empty, ["LIVE_UPGRADE_STATUS"] = (short)0 });
            // The tenant as the management service keeps it (no administrator of the deployment's, a new description), sent as it
            // sends it.
            var kept = new Tenant { Description = "Claims and recoveries", StorageAccount = new StorageAccount { ConnectionString = string.Empty }, TenantStatuses = new TenantStatuses() };
            // Only the id, code and database server are set, besides the new description.
            kept.Identity.Id = Tenant;
            kept.Identity.Code = "T86";
            kept.TenantDBServerIdentity.Id = Server;
            // Converted to the SDK model, as the management service sends it.
            var sent = new Agility.Sdk.Model.Tenants.Tenant();
            sent.ConvertFromCoreModel(kept);
            Tenant read = null;
            // The deployment's tenant service checks the session it is called with against this
            // field; the finally block clears it.
            SystemSession = DeploymentSession;
            try
            {
                // Hosts the core tenant service with just the two operations the test uses.
                using (new CoreServiceListener().Host<DalsaTix.Core.Model.Interfaces.Services.ITenantService>("TenantService")
                    .On("UpdateTenantDeploymentData", a => { new TenantService().UpdateTenantDeploymentData((string)a[0], (DalsaTix.Core.Model.Tenants.Tenant)a[1]); return null; })
                    .On("GetTenantForCache", a => new TenantService().GetTenantForCache((TenantIdentity)a[0])))
                using (Run(deployment))
                {
                    // Called with the deployment's system session set above.
                    new Agility.Sdk.Services.TenantService().UpdateTenantDeploymentData(DeploymentSession, sent);

                    // As the deployment reads its tenant for its caches (GlobalSettings.GetTenantFromDB), by its code.
                    using (var factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
                    {
                        // Reads the tenant back by its code alone.
                        read = factory.CreateChannel().GetTenantForCache(new TenantIdentity { Code = "T86" });
                    }
                }
            }
            finally
            {
                // Cleared even if a call fails, so other tests see no system session.
                SystemSession = null;
            }

            // The description is the new one, while the administrator's id and user id and the
            // licence are the ones already in the row, so fields left empty in the sent tenant do
            // not overwrite them.
            Assert.Equal("Claims and recoveries " + Administrator + " admin@t86 T86-LICENCE", read.Description + " " + read.Administrator.Id + " " + read.AdministratorUserID + " " + read.License);
        }

        [Fact]
        public void TheDeploymentAddsAndUpdatesAServiceProfileTriesALicenceAndDeletesHistoryWhenTheManagementServiceAsks()
        {
            // Master plus the tables that the profile, history and logged-on count operations
            // write to.
            var master = Master("SERVICE_PROFILE", "TENANT_ACTIVITY_HISTORY", "LOGGEDON_USER_COUNT");
            var core = new TenantConfigurationService();
            // Retention periods of one hour for activity history and two hours for logged-on user
            // counts.
            var history = new TenantHistorySettings { AutoActivityHistoryRetentionPeriodInSeconds = 3600 };
            history.LoggedOnUserCountSettings.RetentionPeriodInSeconds = 7200;
            System.Collections.IDictionary licence = null;
            // Deployment hosts the SDK and core tenant services and sets the data center's system
            // session until it is disposed.
            using (Deployment())
            using (var db = Run(master))
            {
                // Two profiles of different service types, each with only a name.
                var workers = new DalsaTix.Core.Model.Management.CoreWorkerServiceProfile { Identity = new DalsaTix.Core.Model.Management.ServiceProfileIdentity { Name = "DC1 workers" } };
                var transformation = new DalsaTix.Core.Model.Management.TransServerServiceProfile { Identity = new DalsaTix.Core.Model.Management.ServiceProfileIdentity { Name = "DC1 transformation" } };
                var profiles = new[] { new MultiTenantServiceProfile { ServiceType = ServiceType.CoreWorkerService, CoreWorkerServiceProfile = workers }, new MultiTenantServiceProfile { ServiceType = ServiceType.TransformationService, TransServerServiceProfile = transformation } };
                // The add is sent through the SDK tenant service with the data center's id as the
                // session.
                foreach (MultiTenantServiceProfile profile in profiles)
                {
                    // As the management service asks the deployment to add it (its own AddServiceProfile first reads the
                    // deployment's licences, which no licence server answers here).
                    profile.DataCenterIdentity = new DataCenterIdentity { Id = DataCenter };
                    // Converted to the SDK model before sending.
                    var sent = new Agility.Sdk.Model.Tenants.MultiTenantServiceProfile();
                    sent.ConvertFromCoreModel(profile);
                    (profile.CoreWorkerServiceProfile?.Identity ?? transformation.Identity).Id = new Agility.Sdk.Services.TenantService().AddServiceProfile(DataCenter, sent).ConvertToCoreModel().Id;
                }

                // New values, checked in the stored settings XML at the end.
                workers.CoreWorkerWorkQueueSize = 40;
                transformation.MaxProcessingSlotsNumber = 6;
                // Both updates go directly to the core service with the administrator's session.
                Array.ForEach(profiles, profile => core.UpdateServiceProfile(AdministratorSession, profile));

                // The deployment activates the tenant environment's licence in its request (tenant and environment), up to the
                // licence server, whose stand-in refuses it.
                Fault(() => InRequest(() => { core.ActivateTenantLicense(AdministratorSession, new DalsaTix.Core.Model.Licensing.ProductLicenseSettings { AutomaticActivation = true, SerialNumber = "SN-86", ProductCode = "PC-86" }, new TenantIdentity { Id = Tenant, Code = "T86" }, "live"); return null; }));
                // Deployment's InRequest, called with the deployment flag, records its context,
                // which stays in the field after Current is cleared.
                licence = deploymentRequest.Items;

                // Rows older than their retention period (the tables hold none now, as the loop's end asks).
                DateTime asked = DateTime.Now;
                // Asks for both the activity and the user logs to be cleared.
                core.DeleteTenantHistory(Session, history, TenantHistoryLogType.AutoActivityLog | TenantHistoryLogType.UserLog, 0);
                // The cutoff is the time of the call minus 3600 seconds; if the call runs two
                // seconds after asked, the difference is 3598, and the lower bound allows up to
                // ten seconds.
                Assert.InRange((asked - (DateTime)db.Parameter("TENANT_ACTIVITY_HISTORY", "@RetentionPeriodDateTime")).TotalSeconds, 3590, 3600);
                // The same check with the 7200-second logged-on user count retention.
                Assert.InRange((asked - (DateTime)db.Parameter("LOGGEDON_USER_COUNT", "@RetentionPeriodDateTime")).TotalSeconds, 7190, 7200);
            }

            // Each row's name with the number pulled from its settings XML, in the order added,
            // shows that the updates wrote 40 and 6.
            Assert.Equal(new[] { "DC1 workers 40", "DC1 transformation 6" }, master["SERVICE_PROFILE"].Select(r => r["NAME"] + " " + System.Text.RegularExpressions.Regex.Match((string)r["SETTINGS_XML"], "<(?:CoreWorkerWorkQueueSize|MaxProcessingSlotsNumber)>(\\d+)<").Groups[1].Value));
            // The request items carry the tenant's code and the environment name that were passed
            // to the activation.
            Assert.Equal("T86 live", licence["Tenant Code"] + " " + licence["Environment Name"]);
        }

        [Fact]
        public void TraceLoggingAddedForTwoEnvironmentsIsListedWithItsSourcesAndTheLiveEnvironmentDeletedTakesItsOwn()
        {
            // Master plus the trace logging and worker task tables.
            var master = Master("TENANT_LOGGING", "WORKER_TASK");
            var core = new TenantConfigurationService();
            using (Deployment())
            using (var db = Run(master))
            {
                // One entry per environment, each with Workflow and the environment's name as its
                // sources.
                foreach (string environment in new[] { "live", "dev" })
                {
                    core.AddTenantTraceLoggingSettings(AdministratorSession, new DalsaTix.Core.Model.Logging.TenantTraceLogging { TenantIdentity = new TenantIdentity { Id = Tenant, Code = "T86" }, EnvironmentIdentity = new EnvironmentIdentity { Name = environment }, Sources = new DalsaTix.Core.Model.StringCollection { "Workflow", environment } });
                }

                // Listed in the order added, each with its tenant code, environment and sources.
                Assert.Equal(new[] { "T86 live: Workflow live", "T86 dev: Workflow dev" }, core.GetTenantTraceLoggingSettings(AdministratorSession).Select(t => t.TenantIdentity.Code + " " + t.EnvironmentIdentity.Name + ": " + string.Join(" ", t.Sources)));

                // The data center's deployment deletes the live environment, as the management service asks it (its system
                // session): the environment's trace logging goes and its database is dropped (the storage and licence steps after
                // that have no storage account and licence server here).
                var tenant = new Agility.Sdk.Model.Tenants.Tenant();
                // Only the id and code are set; the connection string is empty.
                tenant.ConvertFromCoreModel(new Tenant { Identity = new TenantIdentity { Id = Tenant, Code = "T86" }, StorageAccount = new StorageAccount { ConnectionString = string.Empty }, TenantStatuses = new TenantStatuses() });
                // The delete goes through the SDK tenant service with the data center's session
                // and ends in a fault at a later step.
                Fault(() => new Agility.Sdk.Services.TenantService().DeleteTenantEnvironment(DataCenter, tenant, new Agility.Sdk.Model.Tenants.TenantDBServer { AzureDBServer = "db1.local", DBCreator = "creator", DBCreatorPassword = "Cr3ator!", LoginCreator = "login", LoginCreatorPassword = "L0gin!" }, "live"));
                // The database was dropped before the fault, and the recorded drop names the
                // tenant's database.
                Assert.Equal("TaldeRo_T86", db.Parameter("DROP DATABASE", "@name"));
            }

            // Only the dev environment's trace logging is left.
            Assert.Equal("dev", Assert.Single(master["TENANT_LOGGING"])["ENVIRONMENT_NAME"]);
        }

        [Fact]
        public void TheServiceProfilesAreReadFromTheNewestDeploymentWhenANewerOneIsListedBeforeAnOlderOne()
        {
            // The data center's live host at 8.0, its additional deployments at 8.2 and then 8.1.
            var master = Master();
            // Listed with newest first, to show that the choice follows the version and not the
            // list order.
            var deployments = new AdditionalDeploymentCollection();
            foreach (string name in new[] { "newest", "newer" })
            {
                deployments.Add(new AdditionalDeployment { Identity = new AdditionalDeploymentIdentity { Name = name }, HostName = "localhost:18486/" + name });
            }

            // Stored as XML in the data center's row, where the service reads its additional
            // deployments.
            master["DATA_CENTER"][0]["ADDITIONAL_DEPLOYMENTS_XML"] = XmlConverter.ConvertToXml(deployments);
            // Each host reports its own version in its summary and answers an empty profile list.
            Func<string, string, CoreServiceListener> host = (site, version) => new CoreServiceListener("http://localhost:18486/" + site + "/Services/Sdk/").Host<ITenantService>("TenantService")
                .On("GetDeploymentSummary", a => new Agility.Sdk.Model.Tenants.DeploymentSummary { ProductVersion = version })
                .On("GetServiceProfiles", a => new Agility.Sdk.Model.Management.ServiceProfileSummaryCollection());
            // The live host at t86 answers 8.0, below both additional deployments.
            using (host("t86", "8.0.0.0"))
            using (var newest = host("newest", "8.2.0.0"))
            using (var newer = host("newer", "8.1.0.0"))
            using (Run(master))
            {
                // The result is not checked: only which host was asked matters.
                new TenantConfigurationService().GetServiceProfiles(AdministratorSession, new DataCenterIdentity { Id = DataCenter });

                // Only the 8.2 deployment was asked for its profiles.
                Assert.Single(newest.CallsOf("GetServiceProfiles"));
                Assert.Empty(newer.CallsOf("GetServiceProfiles"));
            }
        }

        [Fact]
        public void TheWorkerTaskTypesAreListedOnceEach()
        {
            // Hosts an instance of the core service itself, so every operation goes to it.
            using (new CoreServiceListener().Host<ITenantConfigurationService>("TenantConfigurationService", new TenantConfigurationService()))
            using (Run(Master()))
            {
                // Fetched through the SDK and reduced to their type codes.
                var types = new Agility.Sdk.Services.TenantConfigurationService().GetWorkerTaskTypes(AdministratorSession).Select(t => t.TaskType).ToList();
                Assert.Contains((short)WorkerTaskType.ProcessActivityTask, types);
                // Equal to the same list without duplicates, so no type appears twice.
                Assert.Equal(types.Distinct(), types);
            }
        }

        [Fact]
        public void AResourceIsReadByTheAdministratorAndRefusedToAUserWhoIsNotOne()
        {
            var core = new TenantConfigurationService();
            var master = Master();
            // These columns are given for every resource row so that reading a resource has values
            // for them.
            master["AW_RESOURCE"].ForEach(r => { r["IS_LOCKED_OUT"] = false; r["FAILED_LOGON_ATTEMPTS"] = (short)0; });
            using (Run(master))
            {
                // The administrator reads his own resource by id and gets its name.
                Assert.Equal("admin", core.GetResource(AdministratorSession, new TenantResourceIdentity { Id = Administrator }).Identity.Name);
                // The clerk is refused; this fault, raised directly by the core service, carries
                // the code's number.
                Assert.Equal(((int)ErrorCode.SystemManagement_InvalidOperationForCurrentUser).ToString(), Fault(() => core.GetResource(ClerkSession, new TenantResourceIdentity { Id = Administrator })));
            }
        }

        [Fact]
        public void ATenantOnACloudDatabaseServerConnectsEncrypted()
        {
            // Only the code and an empty storage connection string are set.
            var tenant = new Tenant { StorageAccount = new StorageAccount { ConnectionString = string.Empty } };
            tenant.Identity.Code = "T86";
            // The call below passes the data center's id as its session, matching this field.
            SystemSession = DataCenter;
            try
            {
                // A server of the PaaS type.
                var info = new TenantService().GetTenantConnectionInfo(DataCenter, tenant, new TenantDBServer { AzureDBServer = "db1.local", DatabaseServerType = DatabaseServerType.PaaS });
                // The connection string asks for encryption.
                Assert.Contains("Encrypt=True", info.TenantConnectionString);
            }
            finally
            {
                // Cleared even if the assertion fails.
                SystemSession = null;
            }
        }

        [Fact]
        public void TheDeploymentsCoreWorkerServiceProfileIsRefusedWithoutTheDataCentersSystemSession()
        {
            // Set to the data center's session, while the call passes Session, which differs from
            // it.
            SystemSession = DataCenter;
            try
            {
                // The mismatch is refused with SystemSessionRequired, given as its number.
                Assert.Equal(((int)ErrorCode.SystemSessionRequired).ToString(), Fault(() => new TenantService().GetDeploymentCoreWorkerServiceProfile(Session)));
            }
            finally
            {
                SystemSession = null;
            }
        }

        /// <summary>The settings read so far (ApplicationSettings'), which a test gives a value it reads.</summary>
        private static ConcurrentDictionary<string, string> Settings => (ConcurrentDictionary<string, string>)typeof(ApplicationSettings).GetField("settingValues", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>The deployment's system session, as it reads it from its server data.</summary>
        private static string SystemSession
        {
            // Writes GlobalSettings' private static field; assigning null clears it, which each
            // test that sets it does when it ends.
            set => typeof(DalsaTix.Core.Model.GlobalSettings).GetField("tenantsSystemSessionId", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>
        /// The management service's database, its rows kept as SQL Server keeps them: its administrator and a user who is not
        /// one (a standard user), each logged on; the tenant T86 on the database server DB0 and in the storage account of the
        /// data center whose live host answers here; the data center's deployment's tables given (its tenant is the same row).
        /// </summary>
        private static JobLifecycleTests.Store Master(params string[] deployment)
        {
            // The management tables plus any table names the test passes in.
            var master = new JobLifecycleTests.Store(new[] { "AW_RESOURCE", "AW_LOGGEDON_USER", "TENANT", "TENANT_DB_SERVER", "DATA_CENTER", "STORAGE_ACCOUNT" }.Concat(deployment).ToArray());
            // One administrator and one standard user, each with a logged-on session.
            foreach (var user in new[] { Tuple.Create(Administrator, "admin", TenantResourceType.Administrator, AdministratorSession), Tuple.Create(Clerk, "clerk", TenantResourceType.Standard, ClerkSession) })
            {
                master["AW_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(user.Item1), ["RESOURCE_NAME"] = user.Item2, ["RESOURCE_TYPE"] = (short)user.Item3 });
                // The session row links the session to its resource, with the current time as its
                // last access.
                master["AW_LOGGEDON_USER"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["SESSION_ID"] = BinaryConverter.ConvertStringToByte(user.Item4), ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(user.Item1), ["LAST_ACCESSED_TIME"] = DateTime.Now });
            }

            // T86 starts Active.
            master["TENANT"].Add(TenantRow(Tenant, "T86", TenantStatus.Active));
            // DB0 is the only database server until a test adds one.
            master["TENANT_DB_SERVER"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["ID"] = BinaryConverter.ConvertStringToByte(Server), ["NAME"] = "DB0" });
            // The live host matches the t86 listeners' address, the system session is the data
            // center's own id, and no additional deployments are listed until a test sets them.
            master["DATA_CENTER"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["ID"] = BinaryConverter.ConvertStringToByte(DataCenter), ["NAME"] = "dc", ["LIVE_HOST_NAME"] = "localhost:18486/t86", ["SYSTEM_SESSION_ID"] = BinaryConverter.ConvertStringToByte(DataCenter), ["ADDITIONAL_DEPLOYMENTS_XML"] = DBNull.Value });
            // Has the same id as the data center, which is the STORAGE_ACCOUNT_ID each tenant row
            // gives.
            master["STORAGE_ACCOUNT"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["ID"] = BinaryConverter.ConvertStringToByte(DataCenter), ["NAME"] = "storage", ["CONNECTION_STRING"] = string.Empty });
            return master;
        }

        /// <summary>
        /// Case-insensitive keys, so a lookup of a column name matches however it is cased; the
        /// data center, storage account and database server are the ones Master adds.
        /// </summary>
        private static Dictionary<string, object> TenantRow(string id, string code, TenantStatus status) => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            ["ID"] = BinaryConverter.ConvertStringToByte(id), ["CODE"] = code, ["DESCRIPTION"] = string.Empty, ["DATA_XML"] = XmlConverter.ConvertToXml(new TenantData()), ["LIVE_STATUS"] = (short)status, ["DATE_STARTED"] = DBNull.Value,
            ["LAST_MODIFIED_DATE"] = DateTime.Now, ["LAST_MODIFIED_USER"] = "admin", ["DB_SERVER_ID"] = BinaryConverter.ConvertStringToByte(Server), ["EXPIRY_DATE"] = DBNull.Value, ["DATA_CENTER_ID"] = BinaryConverter.ConvertStringToByte(DataCenter), ["STORAGE_ACCOUNT_ID"] = BinaryConverter.ConvertStringToByte(DataCenter),
        };

        /// <summary>
        /// The data center's deployment at its live host: the SDK's tenant service handing on to 007's, which knows the data
        /// center's system session. Its summary names it as the SDK does from its settings and the ASP.NET request's port
        /// (localhost:18486, site t86, 14.1); the steps of 007 that keep the tenant and environment in the request's items run in
        /// a request of their own (a bare context: building a System.Web request would have the process read the web host's
        /// configuration in place of the tests' App.config).
        /// </summary>
        private static IDisposable Deployment()
        {
            // Set first, so the services hosted below accept the data center's session.
            SystemSession = DataCenter;
            // The SDK tenant service answers at the live host with its real implementation, except
            // for a deployment summary fixed to this host, site and version.
            var sdk = new CoreServiceListener("http://localhost:18486/t86/Services/Sdk/").Host<ITenantService>("TenantService", new Agility.Sdk.Services.TenantService())
                .On("GetDeploymentSummary", a => new Agility.Sdk.Model.Tenants.DeploymentSummary { HostName = "localhost:18486", WebsiteBaseName = "t86", ProductVersion = "14.1.0.3" });
            var service = new TenantService();
            // Operations not routed below go straight to the service instance.
            var core = new CoreServiceListener().Host<DalsaTix.Core.Model.Interfaces.Services.ITenantService>("TenantService", service);
            // These two operations run inside a request context of their own, which is recorded as
            // the deployment's request.
            foreach (string operation in new[] { "ActivateTenantLicense", "DeleteTenantEnvironment" })
            {
                // GetMethod by name needs a single public method with that name.
                MethodInfo method = typeof(TenantService).GetMethod(operation);
                // The arguments are passed through as received, and the flag records this call's
                // context.
                core.On(operation, a => InRequest(() => method.Invoke(service, a), true));
            }

            // Stops both listeners and clears the system session that was set above.
            return new Disposer(() => { core.Dispose(); sdk.Dispose(); SystemSession = null; });
        }

        /// <summary>The request of the deployment's last call.</summary>
        private static System.Web.HttpContext deploymentRequest;

        private static object InRequest(Func<object> call, bool deployment = false)
        {
            // A context created without running its constructor, so that nothing about a web host
            // is read.
            System.Web.HttpContext.Current = (System.Web.HttpContext)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(System.Web.HttpContext));
            // Only a deployment call replaces the recorded request, so an outer call does not
            // overwrite the one recorded inside it.
            deploymentRequest = deployment ? System.Web.HttpContext.Current : deploymentRequest;
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the exception thrown inside a method called through reflection, with
                // its original stack, so callers see the fault itself rather than the reflection
                // wrapper.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                // Cleared even on failure, so no later code runs inside a leftover context.
                System.Web.HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Wraps an action, so that Deployment can return one disposable for a using statement.
        /// </summary>
        private sealed class Disposer : IDisposable
        {
            private readonly Action dispose;

            public Disposer(Action dispose) => this.dispose = dispose;

            public void Dispose() => dispose();
        }

        /// <summary>The recording database answering from the store's rows (SQL Server's answers).</summary>
        private static RecordingDatabase Run(JobLifecycleTests.Store store) => new RecordingDatabase { Rows = c => store.TableOf(c) != null ? store.Read(c) : new DataTable(), Changed = c => store.TableOf(c) != null ? store.Write(c) : 1, Scalar = c => store.TableOf(c) != null ? store.Read(c).Rows.Cast<DataRow>().Select(r => r[0]).FirstOrDefault() : null };

        /// <summary>
        /// Fails the test unless a FaultException or a subclass is thrown, and returns its code's
        /// name.
        /// </summary>
        private static string Fault(Action call) => Assert.ThrowsAny<FaultException>(call).Code.Name;

        /// <summary>The master database: the tenant's row, read with its status, whose LIVE_STATUS writes keep.</summary>
        private RecordingDatabase Database()
        {
            // The same bytes serve as the tenant's, database server's, data center's and storage
            // account's ids.
            byte[] id = BinaryConverter.ConvertStringToByte(Tenant);
            // The status field is read each time the tenant query runs, so a later read sees the
            // last status written; any other query gets an empty table.
            Func<DbCommand, DataTable> rows = c =>
                c.CommandText.Contains("SELECT RESOURCE_TYPE FROM AW_RESOURCE") ? RecordingDatabase.Row((short)0)
                : c.CommandText.Contains("INNER JOIN DATA_CENTER") ? RecordingDatabase.Row(id, "T86", "", XmlConverter.ConvertToXml(new TenantData()), status, DBNull.Value, DateTime.Now, "admin", id, "db", DBNull.Value, id, "dc", "localhost:18486/t86", id, id, "storage", "", DBNull.Value)
                : c.CommandText.StartsWith("SELECT DATA_XML FROM TENANT") ? RecordingDatabase.Row(XmlConverter.ConvertToXml(new TenantData()))
                : new DataTable();
            // Only a LIVE_STATUS write updates the field, and every change reports one row
            // affected.
            return new RecordingDatabase { Rows = rows, Changed = c => { if (c.CommandText.Contains("LIVE_STATUS = @LIVE_STATUS")) status = (short)c.Parameters["@LIVE_STATUS"].Value; return 1; } };
        }
    }
}
