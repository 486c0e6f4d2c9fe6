using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.ServiceModel;
using System.Threading.Tasks;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Security;
using DalsaTix.Core.Services;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.DataLayer;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.TaldeRo;
using HarmonyLib;
using Tests.Common;
using Xunit;
using static Tests.Common.RecordingDatabase;

namespace Tests.CoreServices
{
    /// <summary>
    /// The user Ann through 007's own operations on the 017 repositories over the recording
    /// database: her AW_RESOURCE row with the password the program hashed for her (and the end date a
    /// deactivation writes), her sessions in
    /// AW_LOGGEDON_USER as SQL Server keeps them (an INSERT adds one; UPDATE/DELETE ... OUTPUT
    /// answer it while it is there), no ACL entry of her own; a server whose stored settings have
    /// its resource passwords use its security key and the default hashing algorithm. Her work queue
    /// is read from the live activities a job of <see cref="JobLifecycleTests"/> leaves.
    /// </summary>
    [Collection("Repositories")]
    public sealed class UserSessionAndWorkQueueTests : IDisposable
    {
        private const string Ann = "1F2E3D4C5B6A79880706F5E4D3C2B1A0";
        private const string Team = "6D1E2F3A4B5C46E8A9B7C6D5E4F30277";
        private const string Supervisor = "6D1E2F3A4B5C46E8A9B7C6D5E4F30276";
        private const string WorkingCategory = "201F370CA5164F76ADDD8EEEFF666AF7";
        private const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
        private const string StoredSettings = "<ServerSettingsServerEntity><ServerSettingsServerEntity><UseSecurityKeyForResourcePasswords>true</UseSecurityKeyForResourcePasswords><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>";
        private static bool patched;
        private static bool active;

        private readonly JobLifecycleTests.Store allocated = new JobLifecycleTests.Store("LIVE_ACTIVITY_RESOURCE");
        private RecordingDatabase database;

        /// <summary>The JOB and LIVE_ACTIVITY rows the work queue is read from.</summary>
        private JobLifecycleTests.Store live;
        private readonly Dictionary<string, short> sessions = new Dictionary<string, short>();
        private readonly UserService users = new UserService();
        private string password;
        private object endDate = DBNull.Value;

        public UserSessionAndWorkQueueTests()
        {
            this.Open();
            // The capture document store (SQL Server through the data layer in a deployment) is an
            // in-memory repository under the name the document services give it here, and holds
            // no batch of the session.
            RepositoryCache.ConfigureRepository("-", Tests.DataLayer.TestRepository.ConfigPath, "Memory");
            if (!patched)
            {
                new Harmony("Tests.UserSessionAndWorkQueueTests").Patch(AccessTools.Method("Galtarix.TaldeRo.DocumentServices.Api.Implementation.SdkServiceImpl:GetBatchIdsForSession"), new HarmonyMethod(typeof(UserSessionAndWorkQueueTests).GetMethod(nameof(NoBatches))));
                patched = true;
            }

            active = true;
            password = new SecurityReader().HashPassword("secret", Ann);
        }

        /// <summary>The server's settings, its repositories and the recording database, as the tests start with them.</summary>
        private void Open()
        {
            DependencyInjector.Uninitialize();
            ServerSettingsCache.UpdateItem(new ServerSettings { ServerEntity = new ServerSettingsServerEntity { UseSecurityKeyForResourcePasswords = true, SecurityKey = Key, SLA = new SLAStatusCollection { new SLAStatus { Level = 0, IsIncluded = true } } }, CaptureSettings = "<CEBPM_Settings/>" });
            database = new RecordingDatabase { Rows = Read, Changed = Write };
        }

        public static bool NoBatches(ref IEnumerable<string> __result)
        {
            __result = new string[0];
            return !active;
        }

        public void Dispose()
        {
            active = false;
            database.Dispose();
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void ALoggedOffSessionIsRefused()
        {
            string session = LogOn("secret");
            Assert.Equal("ann", users.GetLoggedOnUserName(session));

            users.LogOff(session);

            Assert.Equal("InvalidSessionId", Assert.Throws<FaultException<CustomExceptionDetail>>(() => users.GetLoggedOnUserName(session)).Message);
        }

        [Fact]
        public void APasswordSetThroughTheProgramIsStoredAsTheHashOfItsAlgorithmAndLogOnChecksIt()
        {
            users.ChangePassword(LogOn("secret"), "secret", "N3w-password");

            password = (string)database.Parameter("UPDATE AW_RESOURCE SET PASSWORD", "@Password");
            Assert.True(PasswordEncryption.ValidateHashedPassword("N3w-password", password, Ann, new ServerSettingsServerEntity().PasswordHashingAlgorithm, Key));
            LogOn("N3w-password");
            Assert.Equal("InvalidNameAndPassword", Assert.Throws<FaultException<CustomExceptionDetail>>(() => LogOn("secret")).Message);
        }

        [Fact]
        public void ADeactivatedUserIsRefusedLogOn()
        {
            // Ann may write users, as the directory synchronisation that deactivates them must.
            var rows = database.Rows;
            database.Rows = c => c.CommandText.Contains("FROM ACCESS_CONTROL_ENTRY") ? Row((short)AclType.User, (short)PermissionType.ReadWrite) : rows(c);
            new ResourceService().DeactivateResource(LogOn("secret"), Ann, new ResourceIdentity { Id = Ann });

            Assert.Equal(DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.ResourceNotActive), Assert.Throws<FaultException<CustomExceptionDetail>>(() => LogOn("secret")).Message);
        }

        /// <summary>Ann, who holds no right to write users, is refused deactivating another user, who stays active.</summary>
        [Fact]
        public void AUserWithoutWriteRightsOnUsersIsRefusedDeactivatingAnother()
        {
            Assert.StartsWith("AccessDenied", Assert.Throws<FaultException<CustomExceptionDetail>>(() => new ResourceService().DeactivateResource(LogOn("secret"), Supervisor, new ResourceIdentity { Id = Ann })).Message);

            Assert.Equal(DBNull.Value, endDate);
        }

        [Fact]
        public void TheWebClientsLogOnWithAPasswordReturnsHerSessionWithHerResource()
        {
            // The web client (007's NgClientService) logs on through the core's client service at its address, and reads the
            // licence tier from the core's server service, which answers for a server of the medium tier (as its licence server
            // tells it; the tests begin behind the licence check).
            using (new CoreServiceListener().Host<IClientService>("ClientService").On("LogOnWithPassword", a => new ClientService().LogOnWithPassword((ClientIdentity)a[0]))
                .Host<IServerService>("ServerService").On("GetLicenseTier", a => "BF3AD84646EA48A7BED9017CD8830949"))
            {
                var session = new NgClientService().LogOnWithPassword(new UserIdentityWithPassword { UserId = "ann", Password = "secret" });

                Assert.Equal(Ann + " " + WorkingCategory, session.ResourceProfile.Identity.Id + " " + session.ResourceProfile.WorkingCategory.Id);
            }
        }

        [Fact]
        public void TheWorkQueueListsTheUsersLiveActivityWithTheDefaultFilter()
        {
            this.AllocateReviewToAnn();

            // The filter as constructed, with the page size a caller gives (its constructor's 0 asks for no row).
            string session = LogOn("secret");
            var queue = new ActivityService().GetWorkQueue(session, new JobActivityFilter { MaxActivitiesCount = 10 });

            var listed = Assert.Single(queue.JobActivitySummaryCollection);
            Assert.Equal("Review", listed.NodeName);
            Assert.Equal(LiveActivityStatus.Pending, listed.LiveActivityStatus);

            // The queue filtered on the listed activity's type, as a work queue field of that type asks it (007 ActivityService.QueryFilters).
            var typed = Task.Run(() => new ActivityService().GetWorkQueue(session, new JobActivityFilter { MaxActivitiesCount = 10, ActivityTypeFilters = Enums.GetActivityTypeFilterFromLiveActivityType(listed.LiveActivityType) }));
            Assert.True(typed.Wait(TimeSpan.FromMinutes(1)));
            Assert.Equal("Review", Assert.Single(typed.Result.JobActivitySummaryCollection).NodeName);
        }

        [Fact]
        public void TheDevicesScanListNamesTheUsersMfpReadyActivityFromHerCombinedWorkQueue()
        {
            this.AllocateReviewToAnn();
            this.live["LIVE_ACTIVITY"].ForEach(a => a["MFP_READY"] = (short)MFPReady.Ready);
            DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.DisableLogOnWithoutPassword = false; // as a server of devices is set

            // 060 asks the SDK client (084) for Ann's session and combined work queue (she is a user, not a manager); the SDK
            // services (002) answer at their address and call the core's (007) at theirs.
            using (new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.IUserService>("UserService").Host<Agility.Sdk.Model.Interfaces.Services.IActivityService>("ActivityService")
                .On("GetSession", a => new Agility.Sdk.Services.UserService().GetSession((Agility.Sdk.Model.Users.UserIdentity2)a[0]))
                .On("GetWorkQueue", a => new Agility.Sdk.Services.ActivityService().GetWorkQueue((string)a[0], (Agility.Sdk.Model.Activities.JobActivityFilter)a[1])))
            using (new CoreServiceListener().Host<IServerService>("ServerService").Host<IUserService>("UserService").Host<IActivityService>("ActivityService")
                .On("GetSessionId", a => new ServerService().GetSessionId((string)a[0], (short)a[1], null))
                .On("LogOn", a => users.LogOn((UserIdentity)a[0]))
                .On("GetWorkQueue", a => new ActivityService().GetWorkQueue((string)a[0], (JobActivityFilter)a[1])))
            {
                var shortcuts = new TaldeRoScanActivityDestination(new DordalixDestinationContext { UserID = "ann" }).GetShortcutsForUserOrderByName(new ClientDevice { DeviceVendor = "HP" });

                Assert.Equal("Review", Assert.Single(shortcuts).Name);
            }
        }

        [Fact]
        public void TheWorkQueueOverviewCountsTheRunningJobsActivity()
        {
            this.AllocateReviewToAnn();

            // Ann's individual workload from today, as the SDK's work queue overview asks it of 007.
            var overview = new ServerService().GetWorkQueueOverview(LogOn("secret"), new ResourceIdentity { Id = Ann }, new WorkQueueOverviewFilter { GetIndividualWorkload = true, StartDate = DateTime.Today });

            Assert.Equal(1, overview.IndividualActivityCount);
        }

        [Fact]
        public void TheTeamOverviewCountsTheRunningJobsActivityInItsMembersWorkload()
        {
            this.AllocateReviewToAnn();
            this.live["LIVE_ACTIVITY"].ForEach(a => a["EXPECTED_DURATION_IN_SECONDS"] = 3600);

            // The team's one member is Ann (its GROUP_MEMBERS row); her activity is expected to take an hour.
            var team = new ResourceService().GetProductivityForTeamResources(LogOn("secret"), new ResourceIdentity { Id = Team });

            Assert.Equal("01:00", Assert.Single(team.TeamResourcesInfo).TotalActivitiesDuration.FormattedAsString);
        }

        /// <summary>
        /// A job of the ordinary process "Flow" reaches its activity "Review" (node 2), which a supervisor (the system resource
        /// there) allocates to Ann; the tests' server and database as they start then.
        /// </summary>
        private void AllocateReviewToAnn()
        {
            var flow = new JobLifecycleTests();
            flow.Run(() =>
            {
                flow.CreateJob();
                var rows = flow.Recording.Rows;
                var changed = flow.Recording.Changed;
                flow.Recording.Rows = c => c.CommandText.StartsWith("SELECT RES1.RESOURCE_TYPE, RES1.SKILL_LEVEL_MAX") ? Row((short)ResourceType.User, 1, 10, 1, "ann", 0.0, 0.0, (short)0, DBNull.Value, new byte[16], (short)0, DBNull.Value, DBNull.Value, DBNull.Value, DateTime.Now, DBNull.Value, 3600.0, 3600.0, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value)
                    : c.CommandText.StartsWith("SELECT RESOURCE_NAME from AW_RESOURCE") ? Row("ann") : rows(c);
                flow.Recording.Changed = c => c.CommandText.StartsWith("INSERT INTO LIVE_ACTIVITY_RESOURCE") ? this.allocated.Write(c) : changed(c);
                string job = BinaryConverter.ConvertByteToString((byte[])Assert.Single(flow.Database["JOB"])["JOB_ID"]);
                new ActivityService().AllocateActivity(Supervisor, new ResourceIdentity { Id = Ann }, new JobActivityIdentity { JobId = job, NodeId = 2 });
            });
            flow.Dispose();
            this.live = flow.Database;
            this.Open();
        }

        private string LogOn(string withPassword) => users.LogOnWithPassword(new UserIdentityWithPassword { UserId = "ann", Password = withPassword }).SessionId;

        /// <summary>
        /// The work queue's query as SQL Server answers it: each live activity joined with its job and with its
        /// LIVE_ACTIVITY_RESOURCE rows of the resource the query names, kept where the query's conditions on their columns hold.
        /// </summary>
        private DataTable Queue(DbCommand command)
        {
            var queue = new JobLifecycleTests.Store("LIVE_ACTIVITY");
            queue.Joined["RESOURCE_NAME"] = "ann";
            queue.Joined["RESOURCE_TYPE"] = (short)ResourceType.User;
            queue.Joined["PENDING_TIME,GETDATE())"] = 0; // DATEDIFF(SECOND, LIVE_ACTIVITY.PENDING_TIME, GETDATE()) of an activity just pending
            // The resource asked for, bound (the work queue) or written into the query (the overview).
            string asked = command.Parameters.Contains("@DBParam0@") ? BinaryConverter.ConvertByteToString((byte[])command.Parameters["@DBParam0@"].Value)
                : Regex.Match(command.CommandText, @"LIVE_ACTIVITY_RESOURCE\.RESOURCE_ID IN \(0x(\w+)\)").Groups[1].Value;
            foreach (var activity in this.live["LIVE_ACTIVITY"])
            {
                foreach (var resource in this.allocated["LIVE_ACTIVITY_RESOURCE"].Where(r => Same(r, activity, "JOB_ID") && Same(r, activity, "NODE_ID") && BinaryConverter.ConvertByteToString((byte[])r["RESOURCE_ID"]) == asked))
                {
                    var row = new Dictionary<string, object>(activity, StringComparer.OrdinalIgnoreCase);
                    foreach (var column in resource.Concat(this.live["JOB"].First(j => Same(j, activity, "JOB_ID"))).Where(c => !row.ContainsKey(c.Key) && c.Key != "RESOURCE_ID"))
                    {
                        row[column.Key] = column.Value;
                    }

                    queue["LIVE_ACTIVITY"].Add(row);
                }
            }

            return queue.Read(command);
        }

        private static bool Same(Dictionary<string, object> a, Dictionary<string, object> b, string column) => Convert.ToString(a[column] is byte[] x ? BinaryConverter.ConvertByteToString(x) : a[column]) == Convert.ToString(b[column] is byte[] y ? BinaryConverter.ConvertByteToString(y) : b[column]);

        private int Write(DbCommand command)
        {
            if (command.CommandText.Contains("INSERT INTO AW_LOGGEDON_USER"))
            {
                sessions[BinaryConverter.ConvertByteToString((byte[])command.Parameters["@SessionId"].Value)] = Convert.ToInt16(command.Parameters["@LogonProtocol"].Value);
            }

            if (command.CommandText.Contains("UPDATE AW_RESOURCE SET END_DATE"))
            {
                endDate = command.Parameters["@DeactivatedDate"].Value;
            }

            return 1;
        }

        private DataTable Read(DbCommand command)
        {
            string sql = JobLifecycleTests.Store.Bound(command);
            string session = command.Parameters.Contains("@SessionId") ? BinaryConverter.ConvertByteToString((byte[])command.Parameters["@SessionId"].Value) : null;
            bool open = session != null && sessions.ContainsKey(session);
            byte[] ann = BinaryConverter.ConvertStringToByte(Ann);
            if (sql.Contains("MAX_ACTIVITY_ROWS_TO_RETRIEVE FROM SERVER_DATA"))
            {
                return Row(BinaryConverter.ConvertStringToByte("0123456789ABCDEF0123456789ABCDEF"), (short)0, (short)0, (short)24, (short)48, (short)100);
            }

            if (sql.Contains("SERVER_SETTINGS FROM SERVER_DATA"))
            {
                return Row(BinaryConverter.ConvertStringToByte("0123456789ABCDEF0123456789ABCDEF"), StoredSettings);
            }

            if (sql.Contains("DELETE FROM AW_LOGGEDON_USER OUTPUT"))
            {
                return sessions.Remove(session) ? Row(ann, DateTime.Now) : new DataTable();
            }

            if (sql.Contains("OUTPUT INSERTED") && sql.Contains("AW_LOGGEDON_USER"))
            {
                return open ? Row(ann, sessions[session], (short)LogonStateType.LoggedOn, "ann") : new DataTable();
            }

            if (sql.Contains("SELECT LOGON_PROTOCOL FROM AW_LOGGEDON_USER"))
            {
                return open ? Row(sessions[session]) : new DataTable();
            }

            if (sql.Contains("SELECT RESOURCE_ID, STATE FROM AW_LOGGEDON_USER"))
            {
                return open ? Row(ann, (short)LogonStateType.LoggedOn) : new DataTable();
            }

            if (sql.Contains("FROM AW_RESOURCE,"))
            {
                return Row(ann, "ann", password, (short)ResourceType.User, false, (short)0, DBNull.Value, DBNull.Value, endDate, false, DBNull.Value);
            }

            if (sql.Contains("RES1.PROFILE_PICTURE_FILENAME") && sql.Contains("RES1.RESOURCE_ID = @ResourceId"))
            {
                // Her AW_RESOURCE row as the resource reader selects it: a user of the default category, working in it.
                object[] row = Enumerable.Repeat<object>(DBNull.Value, 40).ToArray();
                row[0] = (short)ResourceType.User;
                row[1] = row[2] = row[3] = 1;
                row[4] = "ann";
                row[5] = row[6] = 0.0;
                row[7] = row[10] = (short)0;
                row[9] = new byte[16];
                row[12] = row[13] = BinaryConverter.ConvertStringToByte(WorkingCategory);
                row[14] = DateTime.Now;
                row[33] = row[34] = false;
                return Row(row);
            }

            if (sql.Contains("GROUP_RESOURCE_ID = @ResourceId"))
            {
                return Row(ann, "ann", (short)ResourceType.User, DBNull.Value, DBNull.Value, DBNull.Value, 10, 1, 100, DBNull.Value);
            }

            if (sql.Contains("SELECT PASSWORD FROM AW_RESOURCE"))
            {
                return Row(password);
            }

            if (sql.Contains("LIVE_ACTIVITY_RESOURCE.RESOURCE_ID IN (@DBParam0@)") || Regex.IsMatch(sql, @"LIVE_ACTIVITY_RESOURCE\.RESOURCE_ID IN \(0x\w+\)"))
            {
                return Queue(command);
            }

            if (sql.Contains("SELECT RESOURCE_NAME FROM AW_RESOURCE"))
            {
                return Row("ann");
            }

            return new DataTable();
        }
    }
}
