/*
 * Checks that TenantConfigurationCommonRepository loads tenants whose storage-account columns come
 * back NULL, and that TenantCommonRepository reads and reactivates failed worker tasks. It also
 * checks that ManagementCommonRepository runs its export-profile commands on the tenants database
 * in a multitenant deployment. That last test patches Database.ExecuteReader and ExecuteNonQuery
 * with Harmony, once per process, so each execution notes its connection string. It sets a private
 * static setting and the tenant cache by reflection and restores both in a finally block. The
 * static databases list is the shared state: the patch records only while it is non-null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Repository.SqlCommon;
using HarmonyLib;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// Tenants without a storage account (their left-joined STORAGE_ACCOUNT columns are NULL) and
    /// the failed-task summary, as the rows answer.
    /// </summary>
    public class TenantStorageAndFailedTaskTests
    {
        private const string TenantId = "0123456789ABCDEF0123456789ABCDEF";
        private const string OtherId = "FEDCBA9876543210FEDCBA9876543210";

        /// <summary>
        /// Set once the postfixes are installed, so later runs in the same process do not patch the
        /// methods again.
        /// </summary>
        private static bool patched;

        /// <summary>The connection strings of the databases the commands ran on, while a test keeps them.</summary>
        private static List<string> databases;

        [Fact]
        public void ATenantWithoutAStorageAccountLoads()
        {
            byte[] id = BinaryConverter.ConvertStringToByte(TenantId), other = BinaryConverter.ConvertStringToByte(OtherId);
            // The trailing four NULLs are the absent storage account; StorageAccount must then be
            // null, not an account built from NULLs.
            var row = RecordingDatabase.Row(id, "T1", "Tenant one", XmlConverter.ConvertToXml(new TenantData()), (short)TenantStatus.Active, DBNull.Value,
                DateTime.Today, "admin", other, "DB1", DBNull.Value, other, "DC1", "host", other, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            Tenant tenant;
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM TENANT") ? row : new DataTable() })
            {
                tenant = new TenantConfigurationCommonRepository().GetTenant(new TenantIdentity { Id = TenantId });
            }

            Assert.Equal("T1", tenant.Identity.Code);
            Assert.Null(tenant.StorageAccount);
        }

        [Fact]
        public void TheTenantSummariesListATenantWithoutAStorageAccount()
        {
            byte[] id = BinaryConverter.ConvertStringToByte(TenantId), other = BinaryConverter.ConvertStringToByte(OtherId);
            // The summary query has its own column order, with its two storage columns NULL ahead
            // of the tenant data XML.
            var row = RecordingDatabase.Row(id, "T1", (short)TenantStatus.Active, other, "DB1", other, "DC1", DBNull.Value, DBNull.Value, XmlConverter.ConvertToXml(new TenantData()));
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM TENANT") ? row : new DataTable() })
            {
                Assert.Equal("T1", Assert.Single(new TenantConfigurationCommonRepository().GetTenantSummaries()).Identity.Code);
            }
        }

        [Fact]
        public void AFailedTaskCountBeyondTheInt16RangeIsReportedWhole()
        {
            // Every command gets the same row: a task type and a count of 40000, beyond Int16's
            // 32767.
            using (new RecordingDatabase { Rows = c => RecordingDatabase.Row((short)WorkerTaskType.CreateExceptionsSystemTask, 40000) })
            {
                Assert.Equal(40000, new TenantCommonRepository().GetFailedNonSystemTasks().Single().Count);
            }
        }

        [Fact]
        public void ActivatingTheFailedTasksOfATypeSetsThemActive()
        {
            var filter = new NonSystemTasksFilter();
            filter.WorkerTaskTypes.Add(new CoreWorkerTaskType { TaskType = WorkerTaskType.CreateExceptionsSystemTask });
            using (var database = new RecordingDatabase())
            {
                new TenantCommonRepository().ActivateFailedNonSystemWorkerTask(filter);
                // All failed tasks of the filtered types are activated by one UPDATE.
                DbCommand update = database.Commands.Single();

                // SQL Server matches parameter names without regard to case.
                Func<string, short> valueOf = pattern => Convert.ToInt16(update.Parameters.Cast<DbParameter>().Single(p => string.Equals(p.ParameterName, Regex.Match(update.CommandText, pattern).Groups[1].Value, StringComparison.OrdinalIgnoreCase)).Value);
                // Each pattern captures the parameter name the SQL itself uses, so the test holds
                // whatever names the repository picks.
                Assert.Equal((short)WorkerTaskStatus.Active, valueOf(@"SET STATUS = (@\w+)"));
                Assert.Equal((short)WorkerTaskStatus.Failed, valueOf(@"WHERE .*STATUS = (@\w+)"));
                // Task types go into the IN list as literal numbers, not as parameters.
                Assert.Equal(((short)WorkerTaskType.CreateExceptionsSystemTask).ToString(), Regex.Match(update.CommandText, @"TASK_TYPE IN \((\w+)\)").Groups[1].Value);
                Assert.Contains("TENANT_CODE = @TenantCode", update.CommandText);
            }
        }

        [Fact]
        public void AnExportProfileAddedOnAMultitenantDeploymentIsStoredWhereTheProfilesAreListed()
        {
            const string Tenants = "Data Source=db1;Initial Catalog=Tenants";
            // ApplicationSettings keeps its values in a private static dictionary, reached by
            // reflection so the multitenant setting can be added for this test and removed
            // afterwards.
            var settings = (ConcurrentDictionary<string, string>)typeof(ApplicationSettings).GetField("settingValues", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (!patched)
            {
                var harmony = new Harmony("Tests.TenantStorageAndFailedTaskTests");
                foreach (var name in new[] { "ExecuteReader", "ExecuteNonQuery" })
                {
                    // The postfix runs after every ExecuteReader(DbCommand) and
                    // ExecuteNonQuery(DbCommand) of any Database, whatever connection it holds.
                    harmony.Patch(typeof(Database).GetMethod(name, new[] { typeof(DbCommand) }), postfix: new HarmonyMethod(typeof(TenantStorageAndFailedTaskTests).GetMethod(nameof(Ran), BindingFlags.NonPublic | BindingFlags.Static)));
                }

                patched = true;
            }

            // A fresh list turns recording on; Ran adds nothing while the list is null.
            databases = new List<string>();
            settings["IsMultitenantDeployment"] = "true";
            var tenants = new InMemoryCache("TenantsCacheManager");
            // The current tenant's own database is T1, so a command run on the tenant's connection
            // would not start with the Tenants string.
            tenants.AddItem(ApplicationSettings.TenantCode, new TenantGlobalSettings { Tenant = new Tenant { MainConnectionStrings = new DeploymentConnectionStrings { ["-"] = "Data Source=db1;Initial Catalog=T1" } } });
            // TenantsCache's private static cache is replaced by this in-memory one, so the tenant
            // lookup reads the entry above.
            typeof(TenantsCache).GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, tenants);
            try
            {
                var repository = new ManagementCommonRepository { TenantDBConnectionString = Tenants };
                using (new RecordingDatabase())
                {
                    repository.AddExportServiceProfile(new ExportServiceProfile { Identity = new ServiceProfileIdentity { Id = TenantId, Name = "Export" } }, new ResourceIdentity { Id = OtherId });
                    repository.GetServiceProfiles(new ServiceProfileFilter { ServiceType = ServiceType.ExportService });
                }

                // Exactly two executions are expected, the add and the listing, and both must run
                // on the tenants database.
                Assert.Equal(2, databases.Count);
                Assert.All(databases, database => Assert.StartsWith(Tenants, database));
            }
            finally
            {
                // Restored even when an assertion fails, so later tests see neither the
                // multitenant setting nor the replaced cache.
                typeof(TenantsCache).GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                settings.TryRemove("IsMultitenantDeployment", out _);
                databases = null;
            }
        }

        /// <summary>
        /// Harmony passes the patched Database as __instance; the null-conditional leaves other
        /// tests' commands unrecorded once the list is cleared.
        /// </summary>
        private static void Ran(Database __instance) => databases?.Add(__instance.ConnectionString);
    }
}
