/*
 * Checks access rules by calling 007's services directly on their repositories, with a
 * RecordingDatabase whose reads and writes go to an in-memory store. Answer runs first on each
 * read and handles what the store cannot evaluate: server settings, some joins, grouped version
 * queries and GROUP_MEMBERS subqueries (through OfGroups). When Answer returns null, the read
 * falls back to the store. The constructor resets dependency injection, fakes session validation
 * so a session id is also a resource id, caches server settings, and seeds version 1 of Flow as
 * saved. Dispose undoes the cache entry and the injection, and each test adds its own rows and
 * runs inside Run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Security;
using DalsaTix.Core.Services;
using DalsaTix.Integration.Common.ErrorHandling;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// Who may do what, through 007's services on 017's repositories over the recording database, whose rows
    /// <see cref="JobLifecycleTests.Store"/> keeps as SQL Server does: groups, users, ACL entries and a process's access
    /// tokens written through the program's own services and writers; the process "Flow" (version 1) as saved, and
    /// PackageExportImportTests' "Flow" as the designer saves and releases it through 007. A session's id is its
    /// resource's id here.
    /// </summary>
    [Collection("Repositories")]
    public sealed class SecurityTests : IDisposable
    {
        private const string SystemResource = "7DF43CCDF24611D2804B00104B71BD10";
        private const string Owner = "0A1B2C3D4E5F60718293A4B5C6D7E885";
        private const string Ann = "1A1B2C3D4E5F60718293A4B5C6D7E885";
        private const string Stranger = "2A1B2C3D4E5F60718293A4B5C6D7E885";
        private const string Clerks = "3A1B2C3D4E5F60718293A4B5C6D7E885";
        private const string Auditors = "4A1B2C3D4E5F60718293A4B5C6D7E885";
        private const string Flow = "5A1B2C3D4E5F60718293A4B5C6D7E885";
        private const string Case = "7A1B2C3D4E5F60718293A4B5C6D7E885";
        private const string Fragment = "8A1B2C3D4E5F60718293A4B5C6D7E885";
        /// <summary>
        /// This XML is returned as the server's stored settings, both by the plain settings read
        /// and as the settings column of the joined server-data row.
        /// </summary>
        private const string Settings = "<ServerSettingsServerEntity><ServerSettingsServerEntity/></ServerSettingsServerEntity>";

        /// <summary>
        /// Reads and writes of tables not listed here are not kept by the store. Run answers those
        /// with an empty table or a count of one.
        /// </summary>
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("AW_RESOURCE", "GROUP_MEMBERS", "GROUP_MEMBERS_DESIGN", "ACCESS_TOKEN", "ACCESS_CONTROL_ENTRY", "BUSINESS_PROCESS", "JOB", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "CATEGORY_ACCESS");

        public SecurityTests()
        {
            // Clears registrations left behind by a previous test before this test's own fake is
            // registered.
            DependencyInjector.Uninitialize();
            // Every session is valid, and its ResourceId equals its SessionId. This is why the
            // tests pass resource ids such as Ann or Owner where a session is expected.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = ((SessionSummary)a[0]).SessionId, ResourceId = ((SessionSummary)a[0]).SessionId });
            // SystemResource is registered as the system session id, which is why the tests use it
            // for administrative calls.
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = SystemResource, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
            // Every test starts with exactly one BUSINESS_PROCESS row. The locking test depends on
            // this through Single().
            this.Saved(Flow, ProcessType.BusinessProcess, ProcessStatusType.Saved);
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AReaderAndTheSystemSessionReadAProcessAndOneWithNoTokenIsRefused()
        {
            // PackageExportImportTests.Flow is a different process from this class's Flow
            // constant, which names the seeded row.
            var flow = new ProcessIdentity { Id = PackageExportImportTests.Flow, Version = 1 };
            this.Run(() =>
            {
                // The server service is needed only while the designer's Flow is released, and it
                // is disposed before any access is checked.
                using (PackageExportImportTests.ServerService())
                {
                    PackageExportImportTests.ReleaseFlow(SystemResource);
                }

                // Ann is given read-only Update access to version 1.
                new SecurityWriter().AddResourceAccessTokens(flow.Id, 1, new ResourceAccessCollection { new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = AccessType.Update, PermissionType = PermissionType.ReadOnly } });
                // Ann may use the default category, in which the process was saved.
                this.store["CATEGORY_ACCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"), ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann) });

                // Both readers get the same process: Ann through her token and category access,
                // and the system session without any token.
                foreach (string reader in new[] { Ann, SystemResource })
                {
                    Process process = new ProcessService().GetProcess(reader, flow);
                    // Node type names are compared in the order the process holds them.
                    Assert.Equal("Flow: StartNode, OrdinaryActivity, EndNode", process.ProcessIdentity.Name + ": " + string.Join(", ", process.Nodes.Cast<Node>().Select(n => n.GetType().Name)));
                }

                // The code by its number: Mono prints it under either of its names (NoPermissionToAccess is its alias).
                Assert.Equal(((int)DalsaTix.Common.ErrorHandling.ErrorCode.AccessDeniedExceptionCode6).ToString(), Assert.Throws<FaultException<CustomExceptionDetail>>(() => new ProcessService().GetProcess(Stranger, flow)).Code.Name);
            });
        }

        [Fact]
        public void TheOwnerDeletesAProcessWithNoJobAndACaseMapWithItsFragmentAndOneWithALiveJobIsRefused()
        {
            // Owner deletes version 1 of the seeded Flow.
            var flow = new ProcessIdentity { Id = Flow, Version = 1 };
            this.Saved(Case, ProcessType.CaseDefinition, ProcessStatusType.Released);
            // Saved returns the row it stored, so the fragment can be tied to Case afterwards.
            this.Saved(Fragment, ProcessType.CaseFragment, ProcessStatusType.Released)["ASSOCIATED_CASE_PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Case);
            this.Run(() =>
            {
                // Owner is given full control of the workflow ACL, so he is allowed to delete
                // maps.
                new SecurityService().AddACLData(SystemResource, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Owner }, AccessType = PermissionType.FullControl } }, (short)AclType.Workflow);
                // Access tokens are written for Flow and Case only. The fragment has none of its
                // own.
                foreach (string map in new[] { Flow, Case })
                {
                    new SecurityWriter().AddResourceAccessTokens(map, 1, new ResourceAccessCollection { new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = Owner }, AccessType = AccessType.Public, PermissionType = PermissionType.FullControl } });
                }

                // A job of Flow version 1 is the live job that the first delete must be refused
                // for.
                this.store["JOB"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["JOB_ID"] = new byte[16], ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Flow), ["VERSION"] = 1.0m, ["TEST_DEBUG_MODE"] = (short)0 });

                // Fault returns the fault's message, which carries the refusal's name.
                Assert.Equal("CaseExistsPreventingMapDeletion", Fault(() => new ProcessService().DeleteMap(Owner, flow, false, null)));
                this.store["JOB"].Clear();
                new ProcessService().DeleteMap(Owner, flow, false, null);
                // Deleting the case also removes its fragment. The assert after the run expects
                // BUSINESS_PROCESS to be empty, and the fragment is found through Answer's
                // PROCESS_ID, MAX(VERSION) branch.
                new ProcessService().DeleteMap(Owner, new ProcessIdentity { Id = Case, Version = 1 }, false, null);
            });

            Assert.Empty(this.store["BUSINESS_PROCESS"]);
        }

        [Fact]
        public void DeletingAProcessAnotherUserHoldsLockedAnswersMapLockedCannotDelete()
        {
            // Ann holds the lock on Flow, while Owner, who has full control, is the one trying to
            // delete it.
            this.store["BUSINESS_PROCESS"].Single()["LOCKED_BY"] = BinaryConverter.ConvertStringToByte(Ann);
            this.Run(() =>
            {
                new SecurityService().AddACLData(SystemResource, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Owner }, AccessType = PermissionType.FullControl } }, (short)AclType.Workflow);
                new SecurityWriter().AddResourceAccessTokens(Flow, 1, new ResourceAccessCollection { new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = Owner }, AccessType = AccessType.Public, PermissionType = PermissionType.FullControl } });

                Assert.Equal("MapLockedCannotDelete", Fault(() => new ProcessService().DeleteMap(Owner, new ProcessIdentity { Id = Flow, Version = 1 }, false, null)));
            });

            // The refused delete leaves the seeded row in place.
            Assert.Single(this.store["BUSINESS_PROCESS"]);
        }

        [Fact]
        public void AUsersGroupsAreListed()
        {
            this.Run(() =>
            {
                var service = new ResourceService();
                var category = new CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" };
                // Both groups and the worker are put in the same category.
                service.AddGroupResource(SystemResource, new WorkerGroupResource(new ResourceIdentity { Id = Clerks, Name = "Clerks" }) { Category = category }, false);
                service.AddGroupResource(SystemResource, new WorkerGroupResource(new ResourceIdentity { Id = Auditors, Name = "Auditors" }) { Category = category }, false);
                // Ann is made a member of both groups at the moment she is added.
                service.AddWorkerResource(SystemResource, new WorkerResource(new ResourceIdentity { Id = Ann, Name = "ann" }) { NTName = "ann", Category = category }, new ResourceIdentityCollection { new ResourceIdentity { Id = Clerks }, new ResourceIdentity { Id = Auditors } });

                // The names are sorted, so the assert does not depend on the order of the rows.
                Assert.Equal(new[] { "Auditors", "Clerks" }, service.GetGroupsForResource(SystemResource, new ResourceIdentity { Id = Ann }).Select(g => g.Name).OrderBy(n => n));
            });
        }

        [Fact]
        public void AResourcesAclListsItsStoredEntriesWithTheirPermissions()
        {
            this.Run(() =>
            {
                // The group Clerks may read and write: ACL type 2, as SecurityReader.GetACLForResource numbers them.
                new SecurityService().AddACLData(SystemResource, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Clerks }, AccessType = PermissionType.ReadWrite } }, 2);

                // OwnerId holds the ACL type the entry was written with, 2 here.
                var entry = Assert.Single(new SecurityService().GetACLForResource(SystemResource, new ResourceIdentity { Id = Clerks }));
                Assert.Equal(2, entry.OwnerId);
                Assert.Equal(PermissionType.ReadWrite, entry.AccessType);
                // A resource with no entry gets an empty list back rather than a fault.
                Assert.Empty(new SecurityService().GetACLForResource(SystemResource, new ResourceIdentity { Id = Stranger }));
            });
        }

        /// <summary>Ann, who may only read the workflow ACL, is refused replacing it with one that gives her full control.</summary>
        [Fact]
        public void AUserWhoMayOnlyReadAnAclIsRefusedReplacingIt()
        {
            // The collection is kept so that the same token can be changed after it is written.
            var ann = new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = PermissionType.ReadOnly } };
            this.Run(() =>
            {
                // The system session stores Ann's entry as read-only.
                new SecurityService().AddACLData(SystemResource, ann, (short)AclType.Workflow);
                // Changes only the object held in memory. The stored row still carries ReadOnly.
                ann[0].AccessType = PermissionType.FullControl;

                // Ann's own attempt to write the changed entry is refused with the access-denied
                // code.
                Assert.Equal(((int)DalsaTix.Common.ErrorHandling.ErrorCode.AccessDeniedExceptionCode6).ToString(), Assert.Throws<FaultException<CustomExceptionDetail>>(() => new SecurityService().AddACLData(Ann, ann, (short)AclType.Workflow)).Code.Name);
            });

            // Convert.ToInt16 accepts whatever numeric type the store kept. A single row, still
            // ReadOnly, shows the refused write changed nothing.
            Assert.Equal((short)PermissionType.ReadOnly, Convert.ToInt16(Assert.Single(this.store["ACCESS_CONTROL_ENTRY"])["ACCESS_PERMISSION"]));
        }

        /// <summary>Ann, who may only read the workflow ACL, is refused saving an entry of it that gives her full control.</summary>
        [Fact]
        public void AUserWhoMayOnlyReadAnAclIsRefusedSavingItsEntries()
        {
            this.Run(() =>
            {
                new SecurityService().AddACLData(SystemResource, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = PermissionType.ReadOnly } }, (short)AclType.Workflow);
                // Ann's entry is asked to become full control, saved as an entry rather than
                // through AddACLData.
                var entries = new ResourceAclCollection { new ResourceAcl { ResourceIdentity = new ResourceIdentity { Id = Ann }, AclType = AclType.Workflow, PermissionType = PermissionType.FullControl } };

                Assert.Equal(((int)DalsaTix.Common.ErrorHandling.ErrorCode.AccessDeniedExceptionCode6).ToString(), Assert.Throws<FaultException<CustomExceptionDetail>>(() => new SecurityService().SaveAclInfo(Ann, entries)).Code.Name);
            });

            // As in the test above, the one stored entry keeps ReadOnly.
            Assert.Equal((short)PermissionType.ReadOnly, Convert.ToInt16(Assert.Single(this.store["ACCESS_CONTROL_ENTRY"])["ACCESS_PERMISSION"]));
        }

        /// <summary>Version 1 of a process as saved (with the status given).</summary>
        private Dictionary<string, object> Saved(string id, ProcessType type, ProcessStatusType status)
        {
            // The row's settings column holds the default BusinessProcessSettings as XML. The
            // lock, completion map and case link start out NULL.
            var version = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(id), ["VERSION"] = 1.0m, ["PROCESS_NAME"] = "Map", ["STATUS"] = (short)status, ["PROCESS_TYPE"] = (short)type, ["SETTINGS_XML"] = new BusinessProcessSettings().ConvertToXml(), ["LOCKED_BY"] = DBNull.Value, ["COMPLETION_EVENT_MAP_ID"] = DBNull.Value, ["ASSOCIATED_CASE_PROCESS_ID"] = DBNull.Value, ["CATEGORY_ID"] = new byte[16] };
            this.store["BUSINESS_PROCESS"].Add(version);
            // The row is returned so callers can change columns after it has been stored.
            return version;
        }

        /// <summary>
        /// Fails the test unless the call throws a FaultException carrying CustomExceptionDetail.
        /// </summary>
        private static string Fault(Action call) => Assert.Throws<FaultException<CustomExceptionDetail>>(call).Message;

        private void Run(Action action)
        {
            // Reads try Answer first. If Answer returns null, the store answers for tables it
            // knows and anything else gets an empty table. Writes go to the store for known tables
            // and otherwise report one affected row.
            using (new RecordingDatabase { Rows = c => this.Answer(c) ?? (this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable()), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                action();
            }
        }

        /// <summary>
        /// What the store leaves to SQL Server: the server's settings; a process's versions joined with a table that holds no
        /// row; a process's latest version of each status, its version of a status it has no version of, and the latest
        /// versions of a case's fragments; the groups a GROUP_MEMBERS subquery names, and the highest permission of those
        /// groups' rows.
        /// </summary>
        private DataTable Answer(DbCommand command)
        {
            // The pattern checks below run on the bound text this returns.
            string sql = JobLifecycleTests.Store.Bound(command);
            // Lazy, and empty when the command has no @ProcessId. It lists the rows of the process
            // named by @ProcessId.
            var versions = this.store["BUSINESS_PROCESS"].Where(r => command.Parameters.Contains("@ProcessId") && ((byte[])r["PROCESS_ID"]).SequenceEqual((byte[])command.Parameters["@ProcessId"].Value));
            // A GROUP_MEMBERS subquery is answered before any of the patterns below.
            DataTable ofGroups = OfGroups(this.store, command);
            if (ofGroups != null)
            {
                return ofGroups;
            }

            // Checked in order, with the first match deciding. For example, with only the seeded
            // Flow saved, the STATUS, MAX(VERSION) branch returns one row holding the Saved status
            // and 1.0. The PROCESS_ID branch returns each fragment of the case in @ProcessId with
            // its highest version. The last branch returns no rows when the process has no version
            // of the status in @Status.
            return sql.Contains("SERVER_SETTINGS FROM SERVER_DATA") ? RecordingDatabase.Row(Settings)
                : Regex.IsMatch(sql, @"FROM BUSINESS_PROCESS, \w+ WHERE") ? new DataTable() // a join with a table that holds no row here
                : sql.Contains("FROM SERVER_DATA  WITH (NOLOCK)  INNER JOIN KNOWN_SERVERS") ? RecordingDatabase.Row((short)0, (short)0, (short)0, (short)0, (short)0, DateTime.Now, false, (short)0, false, new byte[16], (short)0, (short)0, 0, 0, new byte[16], (short)0, (short)0, (short)0, (short)0, false, false, false, false, false, string.Empty, new byte[16], (short)0, new byte[16], string.Empty, false, (short)0, (short)0, false, false, Settings, "Server", DBNull.Value, DBNull.Value)
                : sql.StartsWith("SELECT STATUS,MAX(VERSION) FROM BUSINESS_PROCESS") ? JobLifecycleTests.Rows(versions.GroupBy(r => r["STATUS"]).Select(g => new object[] { g.Key, g.Max(r => (decimal)r["VERSION"]) }))
                : sql.StartsWith("SELECT PROCESS_ID , MAX (VERSION) FROM BUSINESS_PROCESS") ? JobLifecycleTests.Rows(this.store["BUSINESS_PROCESS"].Where(r => r["ASSOCIATED_CASE_PROCESS_ID"] is byte[] c && c.SequenceEqual((byte[])command.Parameters["@ProcessId"].Value)).GroupBy(r => BinaryConverter.ConvertByteToString((byte[])r["PROCESS_ID"])).Select(g => new object[] { BinaryConverter.ConvertStringToByte(g.Key), g.Max(r => (decimal)r["VERSION"]) }))
                : Regex.IsMatch(sql, @"\(SELECT MAX\(VERSION\) FROM BUSINESS_PROCESS[^)]*STATUS = @Status\s*\)", RegexOptions.IgnoreCase) && !versions.Any(r => Convert.ToInt16(r["STATUS"]) == Convert.ToInt16(command.Parameters["@Status"].Value)) ? new DataTable()
                : null;
        }

        /// <summary>
        /// A read of the store that names a member's groups (a GROUP_MEMBERS subquery), as SQL Server answers it: the groups
        /// the store holds for the member, and (unless highestOnly is false) the highest value of MAX(COL) over the rows found;
        /// null for another read.
        /// </summary>
        internal static DataTable OfGroups(JobLifecycleTests.Store store, DbCommand command, bool highestOnly = true)
        {
            string sql = JobLifecycleTests.Store.Bound(command);
            // Matches the member's-groups subquery, with or without NOLOCK and whatever its
            // spacing.
            Match groups = Regex.Match(sql, @"\(\s*SELECT\s+GROUP_RESOURCE_ID\s+FROM\s+GROUP_MEMBERS(?:\s+WITH\s*\(NOLOCK\))?\s+WHERE\s+MEMBER_RESOURCE_ID\s*=\s*@ResourceId\s*\)", RegexOptions.IgnoreCase);
            if (groups.Success)
            {
                var member = (byte[])command.Parameters["@ResourceId"].Value;
                // Each group of the member becomes a hex literal, with duplicates removed.
                var ids = store["GROUP_MEMBERS"].Where(r => ((byte[])r["MEMBER_RESOURCE_ID"]).SequenceEqual(member)).Select(r => "0x" + BinaryConverter.ConvertByteToString((byte[])r["GROUP_RESOURCE_ID"])).Distinct().ToList();
                // When highestOnly is false, the MAX(COL) in the text is left unreplaced.
                Match highest = highestOnly ? Regex.Match(sql, @"MAX\((\w+)\)") : Match.Empty;
                // Puts the group ids in place of the subquery, or (NULL) when there are none so
                // that no group matches. Turns MAX(COL) into plain COL, so the store returns every
                // row.
                command.CommandText = sql.Replace(groups.Value, "(" + (ids.Count > 0 ? string.Join(", ", ids) : "NULL") + ")").Replace(highest.Success ? highest.Value : "MAX()", highest.Groups[1].Value);
                try
                {
                    DataTable rows = store.Read(command);
                    // With no MAX, or with fewer than two rows, there is nothing to fold together.
                    if (!highest.Success || rows.Rows.Count < 2)
                    {
                        return rows;
                    }

                    object[] top = rows.Rows[0].ItemArray;
                    // The MAX column must be the last one. For example, rows with permissions 1
                    // and 3 become the first row carrying 3.
                    top[top.Length - 1] = rows.Rows.Cast<DataRow>().Max(r => Convert.ToInt16(r[top.Length - 1]));
                    return RecordingDatabase.Row(top);
                }
                finally
                {
                    // Puts back the bound text that was read before the rewrite.
                    command.CommandText = sql;
                }
            }

            // Null hands the read back to Answer's own checks.
            return null;
        }
    }
}
