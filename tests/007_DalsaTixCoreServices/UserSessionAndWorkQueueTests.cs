using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.ServiceModel;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Security;
using DalsaTix.Core.Services;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.DataLayer;
using HarmonyLib;
using Tests.Common;
using Xunit;
using static Tests.Common.RecordingDatabase;

namespace Tests.CoreServices
{
    /// <summary>
    /// The user Ann through 007's own operations on the 017 repositories over the recording
    /// database: her AW_RESOURCE row with the password the program hashed for her, her sessions in
    /// AW_LOGGEDON_USER as SQL Server keeps them (an INSERT adds one; UPDATE/DELETE ... OUTPUT
    /// answer it while it is there), full control on every ACL; a server whose stored settings have
    /// its resource passwords use its security key and the default hashing algorithm.
    /// </summary>
    [Collection("Repositories")]
    public sealed class UserSessionAndWorkQueueTests : IDisposable
    {
        private const string Ann = "1F2E3D4C5B6A79880706F5E4D3C2B1A0";
        private const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
        private const string StoredSettings = "<ServerSettingsServerEntity><ServerSettingsServerEntity><UseSecurityKeyForResourcePasswords>true</UseSecurityKeyForResourcePasswords><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>";
        private static bool patched;
        private static bool active;

        private readonly RecordingDatabase database = new RecordingDatabase();
        private readonly Dictionary<string, short> sessions = new Dictionary<string, short>();
        private readonly UserService users = new UserService();
        private string password;

        public UserSessionAndWorkQueueTests()
        {
            DependencyInjector.Uninitialize();
            ServerSettingsCache.UpdateItem(new ServerSettings { ServerEntity = new ServerSettingsServerEntity { UseSecurityKeyForResourcePasswords = true, SecurityKey = Key }, CaptureSettings = "<CEBPM_Settings/>" });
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
            database.Rows = Read;
            database.Changed = Write;
            password = new SecurityReader().HashPassword("secret", Ann);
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
        public void TheWorkQueueIsReadForTheUserWithTheDefaultFilter()
        {
            var queue = new ActivityService().GetWorkQueue(LogOn("secret"), new JobActivityFilter());

            Assert.Empty(queue.JobActivitySummaryCollection);
            Assert.Equal(Ann, BinaryConverter.ConvertByteToString((byte[])database.Parameter("LIVE_ACTIVITY_RESOURCE.RESOURCE_ID IN", "@DBParam0@")));
        }

        private string LogOn(string withPassword) => users.LogOnWithPassword(new UserIdentityWithPassword { UserId = "ann", Password = withPassword }).SessionId;

        private int Write(DbCommand command)
        {
            if (command.CommandText.Contains("INSERT INTO AW_LOGGEDON_USER"))
            {
                sessions[BinaryConverter.ConvertByteToString((byte[])command.Parameters["@SessionId"].Value)] = Convert.ToInt16(command.Parameters["@LogonProtocol"].Value);
            }

            return 1;
        }

        private DataTable Read(DbCommand command)
        {
            string sql = command.CommandText;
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
                return Row(ann, "ann", password, (short)ResourceType.User, false, (short)0, DBNull.Value, DBNull.Value, DBNull.Value, false, DBNull.Value);
            }

            if (sql.Contains("SELECT PASSWORD FROM AW_RESOURCE"))
            {
                return Row(password);
            }

            if (sql.Contains("SELECT RESOURCE_NAME FROM AW_RESOURCE"))
            {
                return Row("ann");
            }

            if (sql.Contains("FROM ACCESS_CONTROL_ENTRY"))
            {
                return Row(command.Parameters["@AclType"].Value, (short)PermissionType.FullControl);
            }

            return new DataTable();
        }
    }
}
