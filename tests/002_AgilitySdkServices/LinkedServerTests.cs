using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.LinkedServers;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Security;
using DalsaTix.Core.Services;
using Tests.Common;
using Tests.CoreServices;
using Xunit;
using static Tests.Common.RecordingDatabase;
using Sdk = Agility.Sdk.Model;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// Linked servers through the SDK's (002) linked server service as its clients call it and through 007's, which the SDK
    /// calls at the listener; the partner server is this program again, its SDK linked server service (handing on to the same
    /// 007) at a local address of its own. The administrator (password pa55A) is logged on through 007's UserService and holds
    /// linked server administration; KNOWN_SERVERS is kept by <see cref="JobLifecycleTests.Store"/> as SQL Server keeps it.
    /// </summary>
    [Collection("Repositories")]
    public sealed class LinkedServerTests : IDisposable
    {
        private const string Admin = "2F2E3D4C5B6A79880706F5E4D3C2B1A0";
        private const string Category = "201F370CA5164F76ADDD8EEEFF666AF7";
        private const string Partner = "http://localhost:18445/partner/";
        private const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
        private const string StoredSettings = "<ServerSettingsServerEntity><ServerSettingsServerEntity><UseSecurityKeyForResourcePasswords>true</UseSecurityKeyForResourcePasswords><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>";

        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("KNOWN_SERVERS", "ACCESS_CONTROL_ENTRY");
        private readonly Dictionary<string, short> sessions = new Dictionary<string, short>();
        private readonly RecordingDatabase database;
        private readonly CoreServiceListener services;
        private readonly CoreServiceListener partner;
        private readonly string password;
        private readonly string session;

        public LinkedServerTests()
        {
            DependencyInjector.Uninitialize();
            ServerSettingsCache.UpdateItem(new ServerSettings { ServerEntity = new ServerSettingsServerEntity { UseSecurityKeyForResourcePasswords = true, SecurityKey = Key } });
            Add("ACCESS_CONTROL_ENTRY", "ACL_TYPE", (short)AclType.LinkedServerAdministration, "RESOURCE_ID", BinaryConverter.ConvertStringToByte(Admin), "ACCESS_PERMISSION", (short)PermissionType.FullControl);
            services = new CoreServiceListener().Host<ILinkedServerService>("LinkedServerService", new LinkedServerService()).Host<IUserService>("UserService", new UserService());
            partner = new CoreServiceListener(Partner).Host<Sdk.Interfaces.Services.ILinkedServerService>("LinkedServerService", new Agility.Sdk.Services.LinkedServerService());
            database = new RecordingDatabase { Rows = c => Read(c) ?? (store.TableOf(c) != null ? store.Read(c) : new DataTable()), Changed = c => store.TableOf(c) != null ? store.Write(c) : Write(c) };
            password = new SecurityReader().HashPassword("pa55A", Admin);
            session = new UserService().LogOnWithPassword(new UserIdentityWithPassword { UserId = "admin", Password = "pa55A" }).SessionId;
        }

        public void Dispose()
        {
            partner.Dispose();
            services.Dispose();
            database.Dispose();
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        /// <summary>
        /// A linked server LS-A of credential type Basic, as 007's AddLinkedServer stores it once the partner has answered, keeps
        /// its password encrypted; through the SDK it is listed, read back, its categories asked of the partner with the clear
        /// password, and deleted.
        /// </summary>
        [Fact]
        public void ABasicLinkedServersPasswordIsStoredEncryptedAndTheCategoriesAreAskedWithItInClear()
        {
            var linked = new LinkedServer { Identity = new LinkedServerIdentity { Id = "A5E0000000000000000000000000000A", Name = "LS-A" }, TargetUrl = Partner };
            linked.Settings.CurrentServerCredentialType = linked.Settings.TargetServerCredentialType = CredentialType.Basic;
            linked.Settings.TargetServerCredentials = new UserCredentials { UserName = "admin", Password = "pa55A" };
            new LinkedServerWriter().AddLinkedServer(linked);
            var sdk = new Agility.Sdk.Services.LinkedServerService();
            var identity = new Sdk.LinkedServers.LinkedServerIdentity { Id = linked.Identity.Id };

            Assert.DoesNotContain("pa55A", (string)Assert.Single(store["KNOWN_SERVERS"])["SETTINGS_XML"]);
            Assert.Equal("LS-A", Assert.Single(sdk.GetLinkedServers(session)).Name);
            Assert.Equal(Partner, sdk.GetLinkedServer(session, identity).TargetUrl);
            Assert.Empty(sdk.GetCategoriesForLinkedServer(session, identity, new Sdk.Categories.CategoryFilter()));
            var sent = (Sdk.LinkedServers.UserCredentials)Assert.Single(partner.CallsOf("GetCategories"))[0];
            Assert.Equal("admin pa55A", sent.UserName + " " + sent.Password);
            sdk.DeleteLinkedServer(session, identity);
            Assert.Empty(store["KNOWN_SERVERS"]);
        }

        /// <summary>
        /// A one-way link added through 007 (as the SDK hands it on) to the partner: the partner's half of AddLinkedServer
        /// receives the one-way flag, the adding server's url and the credential type it sent, accepts the link and stores it
        /// the other way round (its target is the adding server, its own credential type Windows).
        /// </summary>
        [Fact]
        public void ThePartnerReceivesAOneWayLinkWithTheAddingServersUrlAndCredentialTypeAndAcceptsIt()
        {
            const string Own = "http://localhost:18484/sdk/";
            var linked = new LinkedServer { Identity = new LinkedServerIdentity { Name = "LS-B" }, TargetUrl = Partner };
            linked.Settings.CurrentUrl = Own;
            linked.Settings.OneWay = true;
            linked.Settings.CurrentServerCredentialType = CredentialType.Basic;
            linked.Settings.TargetServerCredentialType = CredentialType.Windows;
            linked.Settings.CurrentServerCredentials = new UserCredentials { UserName = "admin", Password = "pa55A" };
            linked.Settings.TargetServerCredentials = new UserCredentials { UserName = "admin", Password = "pa55A" };

            new LinkedServerService().AddLinkedServer(session, linked);

            Dictionary<string, object> partners = store["KNOWN_SERVERS"].First(); // stored before the adding server's own
            var back = XmlConverter.ConvertFromXml<LinkedServerSettings>((string)partners["SETTINGS_XML"]);
            Assert.Equal(Own + " True " + Partner + " Windows", partners["SERVER_LOCATION"] + " " + back.OneWay + " " + back.CurrentUrl + " " + back.CurrentServerCredentialType);
        }

        private void Add(string table, params object[] columns)
        {
            store[table].Add(Enumerable.Range(0, columns.Length / 2).ToDictionary(i => (string)columns[2 * i], i => columns[2 * i + 1], StringComparer.OrdinalIgnoreCase));
        }

        private int Write(DbCommand command)
        {
            if (command.CommandText.Contains("INSERT INTO AW_LOGGEDON_USER"))
            {
                sessions[BinaryConverter.ConvertByteToString((byte[])command.Parameters["@SessionId"].Value)] = Convert.ToInt16(command.Parameters["@LogonProtocol"].Value);
            }

            return 1;
        }

        /// <summary>What the store leaves to SQL Server: the server's settings; the administrator's account and sessions, in no group.</summary>
        private DataTable Read(DbCommand command)
        {
            string sql = JobLifecycleTests.Store.Bound(command);
            byte[] admin = BinaryConverter.ConvertStringToByte(Admin);
            string id = command.Parameters.Contains("@SessionId") ? BinaryConverter.ConvertByteToString((byte[])command.Parameters["@SessionId"].Value) : null;
            bool open = id != null && sessions.ContainsKey(id);
            return sql.Contains("SERVER_SETTINGS FROM SERVER_DATA") ? Row(BinaryConverter.ConvertStringToByte("0123456789ABCDEF0123456789ABCDEF"), StoredSettings)
                : sql.Contains("OUTPUT INSERTED") && sql.Contains("AW_LOGGEDON_USER") ? (open ? Row(admin, sessions[id], (short)LogonStateType.LoggedOn, "admin") : new DataTable())
                : sql.Contains("SELECT RESOURCE_ID, STATE FROM AW_LOGGEDON_USER") ? (open ? Row(admin, (short)LogonStateType.LoggedOn) : new DataTable())
                : sql.Contains("SELECT WORKING_CATEGORY_ID") ? (((byte[])command.Parameters["@ResourceId"].Value).SequenceEqual(admin) ? Row(BinaryConverter.ConvertStringToByte(Category), "Capture") : new DataTable())
                : sql.Contains("FROM AW_RESOURCE,") ? Row(admin, "admin", password, (short)ResourceType.User, false, (short)0, DBNull.Value, DBNull.Value, DBNull.Value, false, DBNull.Value)
                : sql.Contains("GROUP_MEMBERS") ? new DataTable()
                : null;
        }
    }
}
