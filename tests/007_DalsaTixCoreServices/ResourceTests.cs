/*
 * Runs the SDK's client services against 007's services, hosted in-process by a
 * CoreServiceListener. Each On handler casts its positional arguments to the core method's
 * parameter types and returns null for void operations. The database behind the core services is
 * the store of an AccessCheckTests instance, and some tests also answer chosen SQL through its
 * Answers hook. Tests seed extra rows before or inside users.Run, log on to get a session, and
 * call through the SDK. They check results either inside the run or afterwards, against the rows
 * left in users.store.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;
using Sdk = Agility.Sdk.Model.Resources;

namespace Tests.CoreServices
{
    /// <summary>
    /// Workers, a process's role members and skin variables, and the client's resource tree through the SDK's (002) services as
    /// their clients call them, handing on to 007's at their address, on 025 and 017 over the recording database: the users of
    /// <see cref="AccessCheckTests"/> (Ann, Bob and the built-in administrator, workers added through 007 and logged on through
    /// its UserService), whose rows its store keeps with the further tables named here.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ResourceTests : IDisposable
    {
        private const string Ann = "A1B2C3D4E5F60718293A4B5C6D7E8F90";
        private const string Bob = "B1B2C3D4E5F60718293A4B5C6D7E8F90";
        private const string Administrator = "7DF43CCDF24611D2804B00104B71BD10";
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so each test starts from a
        /// fresh store holding these tables as well. Dispose releases that store once the test
        /// ends.
        /// </summary>
        private readonly AccessCheckTests users = new AccessCheckTests("DELEGATION", "NOTE", "KNOWN_SERVERS", "CATEGORY", "BUSINESS_PROCESS_ROLES", "RES_PROCESS_SKILL_LEVEL", "VARIABLE");

        public void Dispose() => this.users.Dispose();

        [Fact]
        public void AWorkerDelegatesToAnotherAndTheDelegationIsReadChangedAndUndone()
        {
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("ann");
                // A single ResourceService instance serves all six handlers in this test.
                var service = new ResourceService();
                // The handler names are the operation names on the wire, not the SDK's method
                // names. The SDK calls GetDelegation and UpdateDelegation below are served by the
                // RetrieveDelegationInfo and ModifyDelegation handlers.
                using (new CoreServiceListener().Host<IResourceService>("ResourceService")
                    .On("DelegateFromTo", a => { service.DelegateFromTo((string)a[0], (ResourceIdentity)a[1], (ResourceIdentity)a[2], (DelegationOptions)a[3]); return null; })
                    .On("RetrieveDelegationInfo", a => service.RetrieveDelegationInfo((string)a[0], (ResourceIdentity)a[1]))
                    .On("ModifyDelegation", a => { service.ModifyDelegation((string)a[0], (DelegateInfo)a[1], (bool)a[2]); return null; })
                    .On("UnDelegate", a => { service.UnDelegate((string)a[0], (ResourceIdentity)a[1]); return null; })
                    .On("DoesResourceHaveADelegatee", a => service.DoesResourceHaveADelegatee((string)a[0], (ResourceIdentity)a[1]))
                    .On("DoesResourceHaveDelegators", a => service.DoesResourceHaveDelegators((string)a[0], (ResourceIdentity)a[1])))
                {
                    var sdk = new Agility.Sdk.Services.ResourceService();
                    var ann = new Sdk.ResourceIdentity { Id = Ann };
                    var bob = new Sdk.ResourceIdentity { Id = Bob };
                    // Ann delegates her work to Bob with default options. After this, Ann has a
                    // delegatee and Bob has a delegator, which the next three asserts check from
                    // both sides.
                    sdk.DelegateFromTo(session, ann, bob, new Sdk.DelegationOptions());
                    Assert.Equal(Bob, sdk.GetDelegation(session, ann).Delegatee.Id);
                    Assert.True(sdk.DoesResourceHaveADelegatee(session, ann));
                    Assert.True(sdk.DoesResourceHaveDelegators(session, bob));

                    // The new DelegateInfo keeps Ann as delegator and names the Administrator id
                    // as delegatee, replacing Bob. The following assert reads the delegation back
                    // to confirm the change.
                    sdk.UpdateDelegation(session, new Sdk.DelegateInfo { Delegator = ann, Delegatee = new Sdk.ResourceIdentity { Id = Administrator } }, true);
                    Assert.Equal(Administrator, sdk.GetDelegation(session, ann).Delegatee.Id);

                    // Undoing the delegation must remove its row. The assert after the run expects
                    // the DELEGATION table to be empty.
                    sdk.UnDelegate(session, ann);
                }
            });

            // This check runs outside users.Run, so it sees the store as the whole run left it.
            Assert.Empty(this.users.store["DELEGATION"]);
        }

        [Fact]
        public void AProcessRolesMembersAreReplacedByTwoWorkers()
        {
            const string Claim = "C1C2C3D4E5F60718293A4B5C6D7E8F90";
            const string Assessor = "D1C2C3D4E5F60718293A4B5C6D7E8F90";
            // The process as saved with its role (the service draws its map again once the role's members change).
            this.users.store["BUSINESS_PROCESS_ROLES"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Claim), ["ROLE_ID"] = BinaryConverter.ConvertStringToByte(Assessor), ["ROLE_NAME"] = "Assessor", ["TYPE"] = (short)RoleType.Fixed, ["SKILL_LEVEL_MAX"] = (short)10, ["SKILL_LEVEL_MIN"] = (short)1, ["SECURITY_LEVEL"] = (short)10 });
            // The saved version is 1.0m, while the SDK identity below asks for version 1. Both
            // must refer to this same row.
            this.users.store["BUSINESS_PROCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Claim), ["VERSION"] = 1.0m, ["PROCESS_NAME"] = "Claim", ["PROCESS_TYPE"] = (short)0, ["STATUS"] = (short)ProcessStatusType.Released, ["TRANSACTIONAL"] = false, ["STRAIGHT_THROUGH"] = false, ["ARCHIVE_FINISHED_JOBS"] = false, ["POOLID"] = (short)0, ["TARGET_DURATION_IN_SECONDS"] = 0, ["SLA_STATUS2_THRES_IN_SECS"] = 0, ["SLA_STATUS3_THRES_IN_SECS"] = 0, ["SLA_STATUS4_THRES_IN_SECS"] = 0, ["SLA_STATUS5_THRES_IN_SECS"] = 0, ["PRIORITY"] = (short)1, ["HAS_FLOATING_ROLES"] = false, ["HAS_MILESTONES"] = false, ["HAS_MILESTONE_ESCALATIONS"] = false, ["HAS_BUDGET_ESCALATIONS"] = false, ["HAS_DURATION_ESCALATIONS"] = false, ["BUDGET"] = 0.0, ["EXPECTED_COST"] = 0.0 });
            this.users.Run(() =>
            {
                this.users.AddUsers();
                // The administrator's session is the one that changes the role's members here.
                string session = this.users.LogOn("administrator");
                using (new CoreServiceListener().Host<IProcessService>("ProcessService")
                    .On("ReplaceProcessRoleMembers", a => { new ProcessService().ReplaceProcessRoleMembers((string)a[0], (ProcessIdentity)a[1], (RoleIdentity)a[2], (ResourceIdentityCollection)a[3]); return null; }))
                {
                    // The new members are Ann and then Bob, given in that order.
                    new Agility.Sdk.Services.ProcessService().ReplaceProcessRoleMembers(session, new Agility.Sdk.Model.Processes.ProcessIdentity { Id = Claim, Version = 1 }, new Agility.Sdk.Model.Roles.RoleIdentity { Id = Assessor }, new Sdk.ResourceIdentityCollection { new Sdk.ResourceIdentity { Id = Ann }, new Sdk.ResourceIdentity { Id = Bob } });
                }
            });

            // The role's members are stored as GROUP_MEMBERS rows whose group id is the role id.
            // Assert.Equal compares the two sequences in order, so the rows must be written Ann
            // first, then Bob.
            Assert.Equal(new[] { Ann, Bob }, this.users.store["GROUP_MEMBERS"].Where(r => BinaryConverter.ConvertByteToString((byte[])r["GROUP_RESOURCE_ID"]) == Assessor).Select(r => BinaryConverter.ConvertByteToString((byte[])r["MEMBER_RESOURCE_ID"])));
        }

        [Fact]
        public void TheResourcesAvailableForAProcessAtASkillLevelAreListedWithAndWithoutAnOnLoanGroup()
        {
            const string Claim = "C1C2C3D4E5F60718293A4B5C6D7E8F90";
            const string Clerks = "E1C2C3D4E5F60718293A4B5C6D7E8F90";
            // Ann is rated 3 for the process; Clerks is the group that lends its members.
            this.users.store["RES_PROCESS_SKILL_LEVEL"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Claim), ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann), ["SKILL_LEVEL"] = (short)3 });
            // Holds one comma-joined name list per pass of the loop below.
            var listed = new List<string>();
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("administrator");
                using (new CoreServiceListener().Host<IResourceService>("ResourceService")
                    .On("GetAvailableResourcesWithSkillLevelForProcess", a => new ResourceService().GetAvailableResourcesWithSkillLevelForProcess((string)a[0], (ResourceIdentity)a[1], (ProcessIdentity)a[2], (short)a[3], (DateTime)a[4], (DateTime)a[5])))
                {
                    // The first pass asks with the group Clerks, which has no rows in the store.
                    // The second pass passes null, meaning no group.
                    foreach (var group in new[] { new Sdk.ResourceIdentity { Id = Clerks }, null })
                    {
                        // Asks for skill level 5 across a seven-day window starting today. Ann's
                        // rating, seeded above, is 3.
                        var available = new Agility.Sdk.Services.ResourceService().GetAvailableResourcesWithSkillLevelForProcess(session, group, new Agility.Sdk.Model.Processes.ProcessIdentity { Id = Claim }, 5, DateTime.Today, DateTime.Today.AddDays(6));
                        listed.Add(string.Join(", ", available.Select(r => r.ResourceIdentity.Name)));
                    }
                }
            });

            // Both passes give only "ann". Bob has no skill row for the process, and Clerks lends
            // no one because the store holds no members for it.
            Assert.Equal(new[] { "ann", "ann" }, listed);
        }

        [Fact]
        public void TheClientsResourceTreeWithResourcesRolesAndCategoriesIsReadWithNoProcess()
        {
            Agility.Sdk.Model.Resources.ResourceTreeData tree = null;
            this.users.Run(() =>
            {
                // Uses this class's AddUsers, which adds the server and category rows that the
                // tree read needs besides the users themselves.
                this.AddUsers();
                string session = this.users.LogOn("ann");
                using (new CoreServiceListener().Host<IClientService>("ClientService").On("GetResourceTreeData", a => new ClientService().GetResourceTreeData((string)a[0], (ResourceTreeFilter)a[1])))
                {
                    // The filter shows resources, roles and categories but keeps only resources of
                    // the Worker type.
                    tree = new Agility.Sdk.Services.ClientService().GetResourceTreeData(session, new Sdk.ResourceTreeFilter { ShowResources = true, ShowRoles = true, ShowCategories = true, ResourceFilter = new Sdk.ResourceFilter { ResourceType = (short)ResourceType.Worker } });
                }
            });

            // The names are sorted, so the order the service returns them in does not matter. The
            // administrator is not among the names the tree lists.
            Assert.Equal("ann, bob", string.Join(", ", tree.Resources.Select(r => r.Identity.Name).OrderBy(n => n)));
        }

        [Fact]
        public void AResourceTreeAndAResourceListWhoseFilterNamesNoTypeListTheWorkersAndTheirGroups()
        {
            string tree = null, list = null;
            this.users.Run(() =>
            {
                this.AddUsers();
                // Clerks, a group of workers beside Ann and Bob.
                this.users.store["AW_RESOURCE"].Add(new Dictionary<string, object>(this.users.store["AW_RESOURCE"][0], StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte("E1C2C3D4E5F60718293A4B5C6D7E8F90"), ["RESOURCE_NAME"] = "clerks", ["RESOURCE_TYPE"] = (short)ResourceType.GroupOfWorkers });
                string session = this.users.LogOn("ann");
                // Both services are hosted as whole instances, not through per-operation handlers,
                // because the tree and the list call different services.
                using (new CoreServiceListener().Host<IClientService>("ClientService", new ClientService()).Host<IResourceService>("ResourceService", new ResourceService()))
                {
                    // ResourceFilter is set but names no type, which is the case this test checks.
                    tree = string.Join(", ", new Agility.Sdk.Services.ClientService().GetResourceTreeData(session, new Sdk.ResourceTreeFilter { ShowResources = true, ResourceFilter = new Sdk.ResourceFilter() }).Resources.Select(r => r.Identity.Name).OrderBy(n => n));
                    list = string.Join(", ", new Agility.Sdk.Services.ResourceService().GetResourceIdentities(session, new Sdk.ResourceFilter()).Select(r => r.Name).OrderBy(n => n));
                }
            });

            // Both the tree and the list give the two workers plus the group, and the
            // administrator is not among them.
            Assert.Equal("ann, bob, clerks", tree);
            Assert.Equal("ann, bob, clerks", list);
        }

        [Fact]
        public void ASkinnableProcesssSkinRuleVariablesAreReadWithThoseOfItsCase()
        {
            const string Claim = "C1C2C3D4E5F60718293A4B5C6D7E8F90";
            const string Motor = "F1C2C3D4E5F60718293A4B5C6D7E8F90";
            // The process Claim, which may be skinned, of the case Motor; a skin variable of each, and a variable of Claim's that is none.
            this.users.store["BUSINESS_PROCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Claim), ["VERSION"] = 1.0m, ["PROCESS_NAME"] = "Claim", ["PROCESS_TYPE"] = (short)ProcessType.BusinessProcess, ["SUPPORTS_SKINNING"] = true, ["ASSOCIATED_CASE_PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Motor), ["EXPECTED_COST"] = 0.0, ["TARGET_DURATION_IN_SECONDS"] = 0, ["STRAIGHT_THROUGH"] = false, ["ARCHIVE_FINISHED_JOBS"] = (short)0, ["BUDGET"] = 0.0, ["SLA_STATUS2_THRES_IN_SECS"] = 0, ["SLA_STATUS3_THRES_IN_SECS"] = 0, ["PRIORITY"] = (short)1, ["CAPTURE_ENABLED"] = false });
            // Each tuple holds the variable's owner, its name, and whether it is used as a skin
            // variable. NOTES belongs to Claim but is not a skin variable.
            foreach (var variable in new[] { Tuple.Create(Claim, "AMOUNT", true), Tuple.Create(Claim, "NOTES", false), Tuple.Create(Motor, "POLICY", true) })
            {
                this.users.store["VARIABLE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = BinaryConverter.ConvertStringToByte(variable.Item1), ["VAR_ID"] = variable.Item2, ["VAR_TYPE"] = (short)VariableType.String, ["VAR_VALUE"] = string.Empty, ["DISPLAY_NAME"] = variable.Item2, ["CATEGORY_ID"] = DBNull.Value, ["VERSION"] = 1.0m, ["USE_AS_SKIN_VARIABLE"] = variable.Item3 });
            }

            // The summary's outer join finds no user locking the process (LOCKED_BY is NULL): no name.
            const string Locker = "LEFT OUTER JOIN AW_RESOURCE R ON LOCKED_BY = RESOURCE_ID";
            // The hook answers only the process summary's read. It removes the outer join and
            // renames the RESOURCE_NAME column to LOCKED_BY_NAME, so the plain store can answer
            // the query. For every other command it returns null.
            this.users.Answers = c => c.CommandText.Contains(Locker) ? this.Read(c, c.CommandText.Replace(Locker, string.Empty).Replace(" RESOURCE_NAME,", " LOCKED_BY_NAME,")) : null;
            string names = null;
            this.users.Run(() =>
            {
                this.AddUsers();
                string session = this.users.LogOn("ann");
                using (new CoreServiceListener().Host<IProcessService>("ProcessService").On("GetSkinRuleVariables", a => new ProcessService().GetSkinRuleVariables((string)a[0], (ProcessIdentity)a[1])))
                {
                    // Version 1 of Claim is the row seeded above.
                    names = string.Join(", ", new Agility.Sdk.Services.ProcessService().GetSkinRuleVariables(session, new Agility.Sdk.Model.Processes.ProcessIdentity { Id = Claim, Version = 1 }).Select(v => v.Identity.Name));
                }
            });

            // NOTES is left out because its skin flag is false. POLICY comes from the case Motor
            // that Claim is associated with, and it follows Claim's own AMOUNT.
            Assert.Equal("AMOUNT, POLICY", names);
        }

        [Fact]
        public void AWorkerAddsANoteToHimselfAndListsItAndTheSupervisorsAreListed()
        {
            this.users.Run(() =>
            {
                this.AddUsers();
                // Ann and Bob supervise (managerial level 1).
                this.users.store["AW_RESOURCE"].Where(r => r["RESOURCE_NAME"] as string != "administrator").ToList().ForEach(r => r["MANAGERIAL_LEVEL"] = (short)1);
                string session = this.users.LogOn("ann");
                var service = new ResourceService();
                using (new CoreServiceListener().Host<IResourceService>("ResourceService")
                    .On("AddNote", a => service.AddNote((string)a[0], (ResourceIdentity)a[1], (string)a[2], (string)a[3]))
                    .On("GetNotes", a => service.GetNotes((string)a[0], (ResourceIdentity)a[1], (DalsaTix.Core.Model.Server.NoteFilter)a[2]))
                    .On("GetSupervisors", a => service.GetSupervisors((string)a[0], (SupervisorFilter)a[1]))
                    .On("GetSupervisors2", a => service.GetSupervisors2((string)a[0], (SupervisorFilter)a[1])))
                {
                    var sdk = new Agility.Sdk.Services.ResourceService();
                    var ann = new Sdk.ResourceIdentity { Id = Ann };
                    // Ann adds the note to herself, with subject "Leave".
                    sdk.AddNote(session, ann, "Leave", "Away on Friday");
                    // A null filter returns her single note, formatted here as "subject: text".
                    Assert.Equal("Leave: Away on Friday", string.Join(", ", sdk.GetNotes(session, ann, null).Select(n => n.Subject + ": " + n.Text)));

                    // In any category, and in the categories that the supervisors may use.
                    Assert.Equal("ann, bob", string.Join(", ", sdk.GetSupervisors(session, new Sdk.SupervisorFilter { ManagerialLevel = 10, CategoryIdentity = null }).Select(s => s.Identity.Name)));
                    Assert.Equal("ann, bob", string.Join(", ", sdk.GetSupervisors2(session, new Sdk.SupervisorFilter { ManagerialLevel = 10 }).Select(s => s.Identity.Name)));
                }
            });
        }

        /// <summary>The administrator adds Ann to the group Clerks and removes her from it again.</summary>
        [Fact]
        public void TheAdministratorRemovesAWorkerHeAddedToAGroup()
        {
            // The group id is used both for the new AW_RESOURCE row and for the membership checks.
            var clerks = new ResourceIdentity { Id = "E1C2C3D4E5F60718293A4B5C6D7E8F90" };
            bool removed = false;
            this.users.Run(() =>
            {
                this.AddUsers();
                // The group row is a copy of the first user's row, as in the test above, so it
                // shares that user's server and category.
                this.users.store["AW_RESOURCE"].Add(new Dictionary<string, object>(this.users.store["AW_RESOURCE"][0], StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(clerks.Id), ["RESOURCE_NAME"] = "clerks", ["RESOURCE_TYPE"] = (short)ResourceType.GroupOfWorkers });
                string session = this.users.LogOn("administrator");
                var service = new ResourceService();
                // These calls go straight to the core service as the administrator, without any
                // listener.
                service.AddResourceToGroup(session, new ResourceIdentity { Id = Ann }, clerks);
                // The membership lands in GROUP_MEMBERS_DESIGN, which Members reads.
                Assert.NotEmpty(this.Members(clerks.Id));
                // The group is passed first and the member second here, the reverse of the order
                // AddResourceToGroup takes.
                removed = service.RemoveGroupResourceMember(session, clerks, new ResourceIdentity { Id = Ann });
            });

            Assert.True(removed);
            Assert.Empty(this.Members(clerks.Id));
        }

        /// <summary>
        /// Compares ids as hex strings after converting the stored bytes. The query is lazy, so
        /// each assert sees the store as it is when that assert runs.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> Members(string group) => this.users.store["GROUP_MEMBERS_DESIGN"].Where(r => BinaryConverter.ConvertByteToString((byte[])r["GROUP_RESOURCE_ID"]) == group);

        /// <summary>The users, on the server and in the category (the default) that they were added in.</summary>
        private void AddUsers()
        {
            this.users.AddUsers();
            // Only the first user's row is used. The server and category rows added here match
            // that user's SERVER_ID and CATEGORY_ID, so they cover the users who share those ids.
            var user = this.users.store["AW_RESOURCE"][0];
            this.users.store["KNOWN_SERVERS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["SERVER_ID"] = user["SERVER_ID"], ["SERVER_NAME"] = "S1" });
            this.users.store["CATEGORY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["CATEGORY_ID"] = user["CATEGORY_ID"], ["NAME"] = "Default" });
        }

        /// <summary>The store's answer to the command with the given text in its place.</summary>
        private DataTable Read(DbCommand command, string sql)
        {
            // Saves the caller's text so it can be put back afterwards. The same command object
            // stays in use by whoever passed it to the Answers hook.
            string text = command.CommandText;
            command.CommandText = sql;
            try
            {
                return this.users.store.Read(command);
            }
            finally
            {
                // Restored in finally, so the caller's command keeps its original text even when
                // the store read throws.
                command.CommandText = text;
            }
        }
    }
}
