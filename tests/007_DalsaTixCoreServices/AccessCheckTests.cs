/*
 * Drives 007's services against 017's repositories inside a RecordingDatabase whose row reads,
 * writes and scalars are served from an in-memory JobLifecycleTests.Store. Each test calls Run,
 * usually calls AddUsers to create the three users in the default category, logs users on with
 * LogOn and calls a service with the resulting session; refusals are read as fault messages
 * through Fault or FaultException. Reads the store cannot answer by itself go first to the
 * per-test Answers hook, then to Answer, then to the store, and otherwise get an empty table.
 * Where a call goes through the SDK or another service, a CoreServiceListener hosts the needed
 * operation and hands it to this class's UserService. The constructor and Dispose reset
 * DependencyInjector and the cached server settings, which carry the system session id that
 * AddUsers and AddACLData pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaptureDesign;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.DotNetController;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using DalsaTix.Core.Services.Integration;
using DalsaTix.Integration.Common.ErrorHandling;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// 025's session and access checks as users meet them through 007's services, on 017's repositories over the recording
    /// database, whose rows <see cref="JobLifecycleTests.Store"/> keeps as SQL Server does: Ann (who holds an ACL entry), Bob
    /// (who holds none) and the built-in administrator, added through 007's ResourceService and logged on through its
    /// UserService (their sessions in AW_LOGGEDON_USER), Ann's entry written through 007's SecurityService.
    /// </summary>
    [Collection("Repositories")]
    public sealed class AccessCheckTests : IDisposable
    {
        /// <summary>
        /// Session id of the system itself, put in ServerSettings by the constructor; AddUsers and
        /// AddACLData calls pass it in place of a logged-on user's session.
        /// </summary>
        private const string SystemSession = "0F1E2D3C4B5A69788796A5B4C3D2E1F0";
        /// <summary>
        /// Id of the built-in administrator, added by AddUsers under the NT name administrator;
        /// several tests expect it as the id that locks or reads.
        /// </summary>
        private const string Administrator = "7DF43CCDF24611D2804B00104B71BD10";
        /// <summary>
        /// Internal so that tests of another class, built on this one through the internal
        /// constructor, can name these users' ids.
        /// </summary>
        internal const string Ann = "A1B2C3D4E5F60718293A4B5C6D7E8F90";
        internal const string Bob = "B1B2C3D4E5F60718293A4B5C6D7E8F90";
        /// <summary>
        /// Category in which AddUsers grants its three users access, and in which the tests place
        /// their queries, maps and document groups.
        /// </summary>
        private const string DefaultCategory = "201F370CA5164F76ADDD8EEEFF666AF7";

        /// <summary>
        /// Keyed by table name; tests add rows as case-insensitive dictionaries of column to value,
        /// with ids as byte arrays from BinaryConverter.
        /// </summary>
        internal readonly JobLifecycleTests.Store store;
        /// <summary>
        /// The same instance answers the tests' log-ons and the listeners' ValidateSession and
        /// log-on-by-address handlers, so the sessions it hands out are the ones it is later asked
        /// to check.
        /// </summary>
        private readonly UserService users = new UserService();

        public AccessCheckTests()
            : this(new string[0])
        {
        }

        /// <summary>The users of these tests, their store keeping the further tables that another class's tests name.</summary>
        internal AccessCheckTests(params string[] tables)
        {
            // Run reads a command's rows from the store only when TableOf finds its table, so
            // reads of tables missing from this list come back empty and their writes report one
            // row changed; tables named by another class's tests are appended.
            this.store = new JobLifecycleTests.Store(new[] { "AW_RESOURCE", "NT_RESOURCE", "AW_LOGGEDON_USER", "GROUP_MEMBERS", "GROUP_MEMBERS_DESIGN", "ACCESS_CONTROL_ENTRY", "CATEGORY_ACCESS", "JOB", "QUERY", "QUERY_ACCESS", "CALENDAR", "CALENDAR_NONWORKDAY", "CALENDAR_WORKDAY", "CALENDAR_WORKHOURS", "CALENDAR_OVERRIDEWP_DATE", "CALENDAR_WORK_PATTERN", "CALENDAR_WORK_PATTERN_DAY", "CALENDAR_DEBIT_CREDIT_DAY", "CALENDAR_DEBIT_CREDIT_DATE", "CALENDAR_AUDIT_LOG", "CALENDAR_WP_AUDIT_LOG", "CAPTURE_OBJECT", "CAPTURE_PROJECT", "ACCESS_TOKEN", "BUSINESS_PROCESS", "TAGGED_ITEM" }.Concat(tables).ToArray());
            // Clears registrations left in DependencyInjector before this test's services run.
            DependencyInjector.Uninitialize();
            // Dispose removes this settings item again.
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = SystemSession, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AUserWithAnAclEntryAndOneWithoutPassTheChecksThatAskForNoAclAndAnUnknownSessionIsRefused()
        {
            // A job's row as job creation writes it.
            var job = new JobIdentity { Id = "C1B2C3D4E5F60718293A4B5C6D7E8F90" };
            // Rows are keyed without regard to case so a repository may name JOB_ID in any case;
            // ids go in as byte arrays from BinaryConverter.
            this.store["JOB"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["JOB_ID"] = BinaryConverter.ConvertStringToByte(job.Id), ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte("D1B2C3D4E5F60718293A4B5C6D7E8F90"), ["VERSION"] = 1.0m, ["EMBEDDED_PROCESS_COUNT"] = (short)0 });
            this.Run(() =>
            {
                this.AddUsers();
                // Only Ann receives a Workflow ACL entry, given under the system session; Bob
                // stays without one, which is the contrast the test draws.
                new SecurityService().AddACLData(SystemSession, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = PermissionType.FullControl } }, (short)AclType.Workflow);

                // The SDK (002) asks 007's UserService at its address.
                using (new CoreServiceListener().Host<IUserService>("UserService").On("ValidateSession", a => this.users.ValidateSession((string)a[0], (bool)a[1], (AclType)a[2], (PermissionType)a[3], (LogOnProtocol)a[4], (bool)a[5])))
                {
                    // Both users get the same two checks, so having an ACL entry or not makes no
                    // difference to validating the session or to reading a job's process.
                    foreach (var user in new[] { Tuple.Create("ann", Ann), Tuple.Create("bob", Bob) })
                    {
                        string session = this.LogOn(user.Item1);
                        // The SDK's UserService reaches the listener, whose handler passes its six
                        // arguments to this class's UserService; the ResourceId must be the
                        // logged-on user's.
                        Assert.Equal(user.Item2, new Agility.Sdk.Services.UserService().ValidateSession(session).ResourceId);
                        // Bob has no ACL entry, yet the PROCESS_ID of the JOB row is expected for
                        // him too.
                        Assert.Equal("D1B2C3D4E5F60718293A4B5C6D7E8F90", new JobService().GetJobProcessIdentity(session, job).Id);
                    }

                    // An id that no log-on produced is refused with the fault message
                    // InvalidSessionId.
                    Assert.Equal("InvalidSessionId", Fault(() => new JobService().GetJobProcessIdentity("E1B2C3D4E5F60718293A4B5C6D7E8F90", job)));
                }
            });
        }

        /// <summary>A .NET component's verification and a script's validation through 007 are refused to an unknown session.</summary>
        [Fact]
        public void AComponentsVerificationAndAScriptsValidationAreRefusedToAnUnknownSession()
        {
            // A session id that no LogOn here created; this test adds no users.
            const string Unknown = "E1B2C3D4E5F60718293A4B5C6D7E8F90";
            this.Run(() =>
            {
                using (new CoreServiceListener().Host<IUserService>("UserService").On("ValidateSession", a => this.users.ValidateSession((string)a[0], (bool)a[1], (AclType)a[2], (PermissionType)a[3], (LogOnProtocol)a[4], (bool)a[5])))
                {
                    // The user service's fault, as the service passes it on.
                    var service = new DotNetIntegrationService();
                    // The component and scripts are minimal inputs; each of the three calls is
                    // expected to fail with the user service's InvalidSessionId, passed on as a
                    // FaultException.
                    Assert.Equal("InvalidSessionId", Assert.ThrowsAny<FaultException>(() => service.VerifyClrRComponent(Unknown, new ClrComponent { ComponentId = "System.dll" })).Message);
                    Assert.Equal("InvalidSessionId", Assert.ThrowsAny<FaultException>(() => service.ValidateDotNetScript(Unknown, new DotNetScript { ScriptText = "namespace S { public class Run { } }" })).Message);
                    Assert.Equal("InvalidSessionId", Assert.ThrowsAny<FaultException>(() => service.ValidateVBScript(Unknown, "x = 1")).Message);
                }
            });
        }

        /// <summary>
        /// A web service reference's stored password is refused decrypted to Bob, who may not edit references, and is read by the
        /// administrator; Bob reads the reference with its password masked.
        /// </summary>
        [Fact]
        public void AWebServicesPasswordIsRefusedDecryptedToAUserWhoMayNotEditReferencesAndMaskedIsReadByHim()
        {
            var reference = new WebServiceIdentity { Id = "C3B2C3D4E5F60718293A4B5C6D7E8F90", Name = "Rates", LatestProxyDllName = "Rates.dll" };
            this.Run(() =>
            {
                this.AddUsers();
                // The listener hosts two operations: ValidateSession, answered by this class's
                // UserService, and ServerService's GetWebServiceReference, answered with a fixed
                // reference whose settings hold a user name and password, for the integration
                // service to read.
                using (new CoreServiceListener().Host<IUserService>("UserService").On("ValidateSession", a => this.users.ValidateSession((string)a[0], (bool)a[1], (AclType)a[2], (PermissionType)a[3], (LogOnProtocol)a[4], (bool)a[5]))
                    .Host<IServerService>("ServerService").On("GetWebServiceReference", a => new WebService { WebServiceIdentity = reference, WebServiceSettingsEntity = new WebServiceSettingsEntity { UserName = "rates", Password = "secret" } }))
                {
                    var service = new WebServiceIntegrationService();
                    string bob = this.LogOn("bob");
                    // The two-argument call made as Bob is refused with a message starting
                    // AccessDeniedExceptionCode6.
                    Assert.StartsWith("AccessDeniedExceptionCode6", Assert.ThrowsAny<FaultException>(() => service.GetWebServiceReference(bob, reference)).Message);
                    // The administrator gets the stored password back as stored from the same
                    // two-argument call.
                    Assert.Equal("secret", service.GetWebServiceReference(this.LogOn("administrator"), reference).WebServiceSettingsEntity.Password);
                    // Passed false and true, the call gives Bob the reference with its password
                    // replaced by asterisks.
                    Assert.Equal("***************", service.GetWebServiceReference(bob, reference, false, true).WebServiceSettingsEntity.Password);
                }
            });
        }

        [Fact]
        public void AUserWithoutAnAclEntryListsJobsAndAnUnknownSessionIsRefused()
        {
            this.Run(() =>
            {
                this.AddUsers();
                string session = this.LogOn("bob");

                // Bob holds no ACL entry and still gets a non-null job list; null query and filter
                // are passed as they are.
                Assert.NotNull(new JobService().GetJobsWithQueryAndFilter(session, null, null));
                // Unlike GetJobProcessIdentity, this call's refusal is expected as a UserException
                // carrying InvalidSessionId.
                Assert.Equal("InvalidSessionId", Assert.Throws<UserException>(() => new JobService().GetJobsWithQueryAndFilter("E1B2C3D4E5F60718293A4B5C6D7E8F90", null, null)).Message);
            });
        }

        [Fact]
        public void AQuerysOwnerDeletesIt()
        {
            this.Run(() =>
            {
                this.AddUsers();
                string session = this.LogOn("ann");
                var query = new Query { QueryType = QueryType.JobList, Category = new CategoryIdentity { Id = DefaultCategory } };
                query.Identity.Name = "Mine";
                // AddQuery writes the QUERY row under Ann's session, and DeleteQuery is then
                // called with the same query object's identity.
                new QueryService().AddQuery(session, query, false);

                new QueryService().DeleteQuery(session, query.Identity);
            });

            // The store is checked after Run returns, so the deletion must have reached the QUERY
            // table through a repository write.
            Assert.Empty(this.store["QUERY"]);
        }

        /// <summary>Bob may neither copy Ann's query nor make it her default.</summary>
        [Fact]
        public void AnotherUsersQueryIsNeitherCopiedNorMadeHerDefault()
        {
            this.Run(() =>
            {
                this.AddUsers();
                string ann = this.LogOn("ann"), bob = this.LogOn("bob");
                var query = new Query { QueryType = QueryType.JobList, Category = new CategoryIdentity { Id = DefaultCategory } };
                query.Identity.Name = "Mine";
                var service = new QueryService();
                service.AddQuery(ann, query, false);

                // Ann's query is added first, so both refusals concern a query that exists; only
                // the PermissionDenied prefix of each message is fixed.
                Assert.StartsWith("PermissionDenied", Fault(() => service.CopyQuery(bob, query.Identity)));
                Assert.StartsWith("PermissionDenied", Fault(() => service.UpdateDefaultQuery(bob, new ResourceIdentity { Id = Ann }, query.Identity)));
            });
        }

        /// <summary>A new server security key is refused to Bob, who holds no right to the server settings.</summary>
        [Fact]
        public void ANewSecurityKeyIsRefusedToAUserWithoutRightsToTheServerSettings()
        {
            this.Run(() =>
            {
                this.AddUsers();
                // LogOn runs inside the lambda, so a failed log-on is also seen by Assert.Throws;
                // only an exception of type FaultException<CustomExceptionDetail> lets the check
                // go on to the message.
                Assert.StartsWith("AccessDeniedExceptionCode6", Fault(() => new ServerService().GenerateNewSecurityKey(this.LogOn("bob"))));
            });
        }

        [Fact]
        public void TheBuiltInAdministratorUpdatesTheBusinessCalendarAndReadsItBack()
        {
            // The calendar is read and updated for the administrator's own resource; the year and
            // DateTime.Now are passed as given.
            var administrator = new ResourceIdentity { Id = Administrator };
            this.Run(() =>
            {
                this.AddUsers();
                string session = this.LogOn("administrator");
                var calendars = new BusinessCalendarService();
                // The calendar is read as XML first so that the update can send it back with one
                // change.
                string xml = calendars.GetBusinessCalendarDataAsXmlForResource(session, administrator, 2031, DataFormat.Default);

                // Replace only changes the XML if the read returned <nonworkingdays /> exactly;
                // otherwise the update sends the calendar unchanged and the check after it fails.
                calendars.UpdateBusinessCalendarDataFromXmlForResource(session, administrator, 2031, true, DateTime.Now, xml.Replace("<nonworkingdays />", "<nonworkingdays><nwd><nwdd>2031-12-25T00:00:00</nwdd><comment>Christmas</comment></nwd></nonworkingdays>"), DataFormat.Default);

                // Reading back is expected to show the day with an empty debitscredits element
                // before the comment, an element the update did not send.
                Assert.Contains("<nonworkingdays><nwd><nwdd>2031-12-25T00:00:00</nwdd><debitscredits /><comment>Christmas</comment></nwd></nonworkingdays>", calendars.GetBusinessCalendarDataAsXmlForResource(session, administrator, 2031, DataFormat.Default));
            });
        }

        /// <summary>The shared business calendar, updated through 007 from XML by the built-in administrator, is refused to Bob, who holds no right to the system settings.</summary>
        [Fact]
        public void TheSharedBusinessCalendarIsUpdatedByTheAdministratorAndRefusedToAUserWithoutRights()
        {
            this.Run(() =>
            {
                this.AddUsers();
                string session = this.LogOn("administrator");
                var calendars = new BusinessCalendarService();
                // The administrator's own calendar XML is what is sent as the shared properties.
                string xml = calendars.GetBusinessCalendarDataAsXmlForResource(session, new ResourceIdentity { Id = Administrator }, 2031, DataFormat.Default);
                // The administrator's update must succeed, as an exception here ends the test
                // before Bob's attempt.
                calendars.UpdateSharedPropertiesFromXml(session, xml);

                Assert.StartsWith("AccessDeniedExceptionCode6", Fault(() => calendars.UpdateSharedPropertiesFromXml(this.LogOn("bob"), xml)));
            });
        }

        /// <summary>Ann sets her own persona through 007; Bob, who holds no right to the system settings, is refused hers.</summary>
        [Fact]
        public void AUserSetsHerOwnPersonaAndAUserWithoutRightsIsRefusedAnothers()
        {
            const string Clerk = "C2B2C3D4E5F60718293A4B5C6D7E8F90";
            this.Run(() =>
            {
                this.AddUsers();
                // Ann may set the persona on her own resource though no ACL entry is given to
                // anyone in this test.
                new PersonaService().UpdateResourcePersona(this.LogOn("ann"), new ResourceIdentity { Id = Ann }, new PersonaIdentity { Id = Clerk });

                // The check after Run shows that Bob's refused call left Ann's PERSONA_ID at the
                // Clerk id.
                Assert.StartsWith("AccessDenied", Fault(() => new PersonaService().UpdateResourcePersona(this.LogOn("bob"), new ResourceIdentity { Id = Ann }, new PersonaIdentity())));
            });

            // Finds Ann's AW_RESOURCE row by turning each byte-array RESOURCE_ID back to text and
            // reads PERSONA_ID the same way; Single fails if the row is missing or doubled.
            Assert.Equal(Clerk, BinaryConverter.ConvertByteToString((byte[])this.store["AW_RESOURCE"].Single(r => BinaryConverter.ConvertByteToString((byte[])r["RESOURCE_ID"]) == Ann)["PERSONA_ID"]));
        }

        [Fact]
        public void TheBuiltInAdministratorTagsAndUntagsAProcessAndLocksIt()
        {
            const string Flow = "F1B2C3D4E5F60718293A4B5C6D7E8F90";
            // A business process row that starts unlocked, with LOCKED_BY set to DBNull.
            this.store["BUSINESS_PROCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Flow), ["VERSION"] = 1.0m, ["PROCESS_TYPE"] = (short)ProcessType.BusinessProcess, ["LOCKED_BY"] = DBNull.Value });
            this.Run(() =>
            {
                this.AddUsers();
                string session = this.LogOn("administrator");
                var tagged = new TaggedItem { ItemIdentity = new TagItemIdentity { Id = Flow, ItemType = TagItemType.Process } };
                tagged.Tags.Add(new TagIdentity { Name = "Finance" });

                // Tagging under the administrator's session is expected to write one TAGGED_ITEM
                // row named Finance, and untagging to remove it, both checked in the store between
                // the calls.
                new TagService().TagItem(session, tagged);
                Assert.Equal("Finance", Assert.Single(this.store["TAGGED_ITEM"])["TAG_NAME"]);
                new TagService().UnTagItem(session, tagged);
                Assert.Empty(this.store["TAGGED_ITEM"]);
                // The lock is asked for version 1, the version of the stored row.
                new ProcessService().LockProcess(session, new ProcessIdentity { Id = Flow, Version = 1 });
            });

            // After Run, LOCKED_BY is expected to hold the administrator's id as bytes.
            Assert.Equal(Administrator, BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.store["BUSINESS_PROCESS"])["LOCKED_BY"]));
        }

        [Fact]
        public void TheAdministratorAndAUserWithFullControlUnlockWhatTheyLockedAndAUserWithoutRightsIsRefused()
        {
            var flow = new ProcessIdentity { Id = "F2B2C3D4E5F60718293A4B5C6D7E8F90", Version = 1 };
            // The process starts unlocked, and Ann alone receives FullControl ACCESS_TOKEN rows on
            // its version 1.
            this.store["BUSINESS_PROCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(flow.Id), ["VERSION"] = 1.0m, ["PROCESS_TYPE"] = (short)ProcessType.BusinessProcess, ["LOCKED_BY"] = DBNull.Value });
            // One token per access type, Update, Read and MaintenanceAccess; Bob gets none on this
            // process.
            foreach (var access in new[] { AccessType.Update, AccessType.Read, AccessType.MaintenanceAccess })
            {
                this.store["ACCESS_TOKEN"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = BinaryConverter.ConvertStringToByte(flow.Id), ["VERSION"] = 1.0m, ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann), ["ACCESS_TYPE"] = (short)access, ["PERMISSION_TYPE"] = (short)PermissionType.FullControl });
            }

            // Re-reads the single process row's LOCKED_BY each time it is called, so each
            // assertion sees the store's current value.
            Func<object> lockedBy = () => Assert.Single(this.store["BUSINESS_PROCESS"])["LOCKED_BY"];
            this.Run(() =>
            {
                this.AddUsers();
                // Both Ann and Bob get a FullControl Process ACL entry, so what sets Bob apart
                // from Ann here is the ACCESS_TOKEN rows that Ann alone holds.
                new SecurityService().AddACLData(SystemSession, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = PermissionType.FullControl }, new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Bob }, AccessType = PermissionType.FullControl } }, (short)AclType.Process);
                // The administrator and then Ann each lock the process, see Bob's unlock refused
                // while the lock is theirs, and unlock it themselves, so LOCKED_BY is DBNull again
                // for the next pass.
                foreach (var user in new[] { Tuple.Create("administrator", Administrator), Tuple.Create("ann", Ann) })
                {
                    string session = this.LogOn(user.Item1);
                    new ProcessService().LockProcess(session, flow);
                    // Bob asks to unlock naming himself; the expected message is
                    // EUSH_OBJ_CHG_PERM_ERROR, and the lock is then checked to still belong to the
                    // current user.
                    Assert.Equal("EUSH_OBJ_CHG_PERM_ERROR", Fault(() => new ProcessService().UnlockProcess(this.LogOn("bob"), flow, new ResourceIdentity { Id = Bob })));
                    Assert.Equal(user.Item2, BinaryConverter.ConvertByteToString((byte[])lockedBy()));

                    // The unlock names the locking user's own resource id.
                    new ProcessService().UnlockProcess(session, flow, new ResourceIdentity { Id = user.Item2 });
                    Assert.Equal(DBNull.Value, lockedBy());
                }
            });
        }

        [Fact]
        public void AUsersMapsOfACategoryListTheOrdinaryMapsSheMayStart()
        {
            // Orders and CaseWork, ordinary maps released in the default category, and the case Claims; Ann may start each.
            foreach (var map in new[] { Tuple.Create("F3B2C3D4E5F60718293A4B5C6D7E8F90", "Orders", ProcessType.BusinessProcess), Tuple.Create("F4B2C3D4E5F60718293A4B5C6D7E8F90", "CaseWork", ProcessType.BusinessProcess), Tuple.Create("F5B2C3D4E5F60718293A4B5C6D7E8F90", "Claims", ProcessType.CaseDefinition) })
            {
                // Three released maps in the default category, not straight through: two of type
                // BusinessProcess and one CaseDefinition.
                this.store["BUSINESS_PROCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(map.Item1), ["VERSION"] = 1.0m, ["PROCESS_NAME"] = map.Item2, ["PROCESS_TYPE"] = (short)map.Item3, ["STATUS"] = (short)ProcessStatusType.Released, ["STRAIGHT_THROUGH"] = false, ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte(DefaultCategory) });
                // Ann holds a FullControl Start token on each map, so the maps differ in their
                // process type and name alone.
                this.store["ACCESS_TOKEN"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = BinaryConverter.ConvertStringToByte(map.Item1), ["VERSION"] = 1.0m, ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann), ["ACCESS_TYPE"] = (short)AccessType.Start, ["PERMISSION_TYPE"] = (short)PermissionType.FullControl });
            }

            string maps = null;
            this.Run(() =>
            {
                this.AddUsers();
                // Maps of type BusinessProcess are asked for; the names are sorted before joining,
                // so the text does not depend on the order returned.
                maps = string.Join(", ", this.users.GetMinMapsForUserUsingCategory(this.LogOn("ann"), ProcessType.BusinessProcess, new CategoryIdentity { Id = DefaultCategory }).Select(p => p.Name).OrderBy(n => n));
            });

            // Claims is left out as a case definition, leaving the two ordinary maps in
            // alphabetical order.
            Assert.Equal("CaseWork, Orders", maps);
        }

        [Fact]
        public void TwoSavedDocumentGroupsAreListedAndOneOpenedForEditing()
        {
            this.Run(() =>
            {
                this.AddUsers();
                // Ann is given a CaptureManager ACL entry before she saves document groups.
                new SecurityService().AddACLData(SystemSession, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = PermissionType.FullControl } }, (short)AclType.CaptureManager);
                string session = this.LogOn("ann");
                var design = new CaptureDesignService();
                // The two saves write CAPTURE_OBJECT rows that DocumentGroups later reads for the
                // group list.
                design.SaveBasicDocumentGroup(session, new BasicDocumentGroup { Name = "Invoices" });
                design.SaveBasicDocumentGroup(session, new BasicDocumentGroup { Name = "Orders" });

                // The names are cast to string and sorted so the comparison does not depend on the
                // returned order.
                Assert.Equal(new[] { "Invoices", "Orders" }, design.GetBasicDocumentGroupNames(session).Cast<string>().OrderBy(n => n));
                Assert.Equal("Orders", design.GetBasicDocumentGroupForEditing(session, "Orders").Name);
            });
        }

        /// <summary>A user's maps and cases are listed for the administrator (who may read both maps) and for Bob, who may only read the case map.</summary>
        [Fact]
        public void AUsersMapsAndCasesAreListedForTheAdministratorAndAReadOnlyUser()
        {
            foreach (var map in new[] { Tuple.Create("F3B2C3D4E5F60718293A4B5C6D7E8F90", "Orders", ProcessType.BusinessProcess), Tuple.Create("F4B2C3D4E5F60718293A4B5C6D7E8F90", "Claims", ProcessType.CaseMap) })
            {
                byte[] id = BinaryConverter.ConvertStringToByte(map.Item1);
                // Builds a full BUSINESS_PROCESS row from alternating name and value items:
                // grouping by index / 2 puts items 0 and 1 together, so PROCESS_ID and id form
                // group 0, the first item of each group becoming the key and the last its value.
                this.store["BUSINESS_PROCESS"].Add(new object[] { "PROCESS_ID", id, "PROCESS_NAME", map.Item2, "CREATION_DATE", new DateTime(2031, 1, 2), "CREATOR", BinaryConverter.ConvertStringToByte(Administrator), "LAST_MODIFY_RESOURCE", BinaryConverter.ConvertStringToByte(Administrator), "TARGET_DURATION_IN_SECONDS", 0, "DESCRIPTION", DBNull.Value, "HELP_TEXT", DBNull.Value, "VERSION", 1.0m, "CHANGE_DATE", new DateTime(2031, 1, 2),
                    "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory), "SERVER_ID", new byte[16], "STATUS", (short)ProcessStatusType.Released, "EXPECTED_COST", 0.0, "PRIORITY", (short)0, "TRANSACTIONAL", false, "ALLOCATION_ALGORITHM", (short)0, "STRAIGHT_THROUGH", false, "DEFINITION_ID", DBNull.Value, "BUDGET", 0.0, "DYNAMIC_BUDGET", DBNull.Value, "PROCESS_TYPE", (short)map.Item3, "ASSOCIATED_CASE_PROCESS_ID", DBNull.Value, "PREFIX_VARIABLE_NAME", false }
                    .Select((v, i) => new { v, i }).GroupBy(x => x.i / 2).ToDictionary(g => (string)g.First().v, g => g.Last().v, StringComparer.OrdinalIgnoreCase));
                // The case map Claims gets Read tokens for the administrator and Bob; the ordinary
                // map Orders for the administrator alone.
                foreach (string user in map.Item3 == ProcessType.CaseMap ? new[] { Administrator, Bob } : new[] { Administrator })
                {
                    this.store["ACCESS_TOKEN"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = id, ["VERSION"] = 1.0m, ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(user), ["ACCESS_TYPE"] = (short)AccessType.Read, ["PERMISSION_TYPE"] = (short)PermissionType.FullControl });
                }
            }

            // The maps' query names the user's groups by a subquery on his id, which the store leaves to SQL Server: he belongs to none.
            this.Answers = c => Regex.Match(c.CommandText, @"IN\s*\(SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = 0x\w+\)") is var groups && groups.Success && c.CommandText.Contains("BUSINESS_PROCESS BP1") ? this.Read(c, c.CommandText.Replace(groups.Value, "IN (NULL)")) : null;
            // Each session adds one line: its sorted map names, a slash, then its case names in
            // returned order.
            var listed = new List<string>();
            this.Run(() =>
            {
                this.AddUsers();
                // Both log-ons happen before either listing, administrator first and then Bob, the
                // order of the expected list.
                foreach (string session in new[] { this.LogOn("administrator"), this.LogOn("bob") })
                {
                    // Maps and cases are both read with AccessType.Read and false, the cases with
                    // a null last argument.
                    listed.Add(string.Join(" ", this.users.GetMapsForUser(session, AccessType.Read, false).Select(p => p.Identity.Name).OrderBy(n => n)) + " / " + string.Join(" ", new CaseService().GetCasesForUser(session, AccessType.Read, false, null).Select(p => p.Identity.Name)));
                }
            });

            // The administrator sees both maps and Bob the case map alone, while both see the case
            // Claims.
            Assert.Equal(new[] { "Claims Orders / Claims", "Claims / Claims" }, listed);
        }

        /// <summary>The store's rows for the command with the given text.</summary>
        private DataTable Read(DbCommand command, string sql)
        {
            // Keeps the repository's SQL so that the command gets it back after the store reads
            // the rewritten text.
            string given = command.CommandText;
            command.CommandText = sql;
            try
            {
                return this.store.Read(command);
            }
            finally
            {
                // Restoring in finally also covers a Read that throws, so the command keeps the
                // SQL the repository built.
                command.CommandText = given;
            }
        }

        /// <summary>Ann and Bob (and the built-in administrator, as the server is installed with him), who may use the default category.</summary>
        internal void AddUsers()
        {
            // Users are added through ResourceService under the system session, each with its NT
            // name equal to its user name, so LogOn finds them by that name.
            var service = new ResourceService();
            var category = new CategoryIdentity { Id = DefaultCategory };
            foreach (var user in new[] { Tuple.Create(Ann, "ann"), Tuple.Create(Bob, "bob"), Tuple.Create(Administrator, "administrator") })
            {
                service.AddWorkerResource(SystemSession, new WorkerResource(new ResourceIdentity { Id = user.Item1, Name = user.Item2 }) { NTName = user.Item2, Category = category }, new ResourceIdentityCollection());
                // CATEGORY_ACCESS rows are written straight to the store, one per user, for the
                // default category.
                this.store["CATEGORY_ACCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte(DefaultCategory), ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(user.Item1) });
            }
        }

        /// <summary>
        /// Logs the named user on through this class's UserService and returns the new session id;
        /// the user's row is found through the NT name read that Answer rewrites.
        /// </summary>
        internal string LogOn(string user) => this.users.LogOn(new UserIdentity { UserId = user }).SessionId;

        /// <summary>
        /// Assert.Throws wants exactly FaultException&lt;CustomExceptionDetail&gt;, so a plain
        /// FaultException or another type fails the assertion; the message is returned for
        /// comparison.
        /// </summary>
        private static string Fault(Action call) => Assert.Throws<FaultException<CustomExceptionDetail>>(call).Message;

        /// <summary>The rows that a test of another class answers a query with, before the store (by default none).</summary>
        internal Func<DbCommand, DataTable> Answers { get; set; } = c => null;

        /// <summary>
        /// The RecordingDatabase answers the repositories' commands while the action runs and is
        /// disposed when the action returns or throws.
        /// </summary>
        internal void Run(Action action)
        {
            // Rows goes to Answers, then Answer, then the store if it keeps the command's table,
            // else an empty table; Changed writes to the store when it keeps the table and
            // otherwise reports 1; Scalar gives the first column of the first stored row, or null.
            using (new RecordingDatabase { Rows = c => this.Answers(c) ?? this.Answer(c) ?? (this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable()), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1, Scalar = c => this.store.TableOf(c) != null ? this.store.Read(c).Rows.Cast<DataRow>().Select(r => r[0]).FirstOrDefault() : null })
            {
                action();
            }
        }

        /// <summary>
        /// What the store leaves to SQL Server: a user found by the name of his NT_RESOURCE row; a resource's calendar row
        /// (an outer join); 054's list of document groups; the reads that name a member's groups.
        /// </summary>
        private DataTable Answer(DbCommand command)
        {
            // The patterns below are matched against the text JobLifecycleTests.Store.Bound
            // returns for the command.
            string sql = JobLifecycleTests.Store.Bound(command);
            // Matches the join of AW_RESOURCE with NT_RESOURCE on RESOURCE_ID, filtered by NT_NAME
            // = @NTNAME, ignoring case and spacing.
            Match named = Regex.Match(sql, @",\s*NT_RESOURCE\s+WHERE\s+AW_RESOURCE\.RESOURCE_ID\s*=\s*NT_RESOURCE\.RESOURCE_ID\s+AND\s+NT_RESOURCE\.NT_NAME\s*=\s*@NTNAME", RegexOptions.IgnoreCase);
            if (named.Success)
            {
                // NT_RESOURCE rows are searched for the name without regard to case and their ids
                // written as 0x hex literals, so a match on bob gives one literal in the list.
                var ids = this.store["NT_RESOURCE"].Where(r => string.Equals((string)r["NT_NAME"], (string)command.Parameters["@NTNAME"].Value, StringComparison.OrdinalIgnoreCase)).Select(r => "0x" + BinaryConverter.ConvertByteToString((byte[])r["RESOURCE_ID"])).ToList();
                // The join and its condition become a plain RESOURCE_ID filter the store can read
                // by itself; with no match the list is NULL, so no row qualifies.
                command.CommandText = sql.Replace(named.Value, " WHERE RESOURCE_ID IN (" + (ids.Count > 0 ? string.Join(", ", ids) : "NULL") + ")");
                try
                {
                    return this.store.Read(command);
                }
                finally
                {
                    command.CommandText = sql;
                }
            }

            // The resource's row beside its calendar's LAST_MODIFIED_DATE, read as a left outer
            // join that keeps a resource with no calendar.
            if (Regex.IsMatch(sql, @"FROM\s+AW_RESOURCE\s+LEFT OUTER JOIN CALENDAR\s+ON CALENDAR.RESOURCE_ID\s*=\s*AW_RESOURCE.RESOURCE_ID\s+WHERE AW_RESOURCE.RESOURCE_ID = @ResourceId\s*$"))
            {
                var id = (byte[])command.Parameters["@ResourceId"].Value;
                // The first CALENDAR row of the resource is used; without one the date column is
                // DBNull, as the outer join gives.
                var calendar = this.store["CALENDAR"].FirstOrDefault(r => ((byte[])r["RESOURCE_ID"]).SequenceEqual(id));
                // Each matching AW_RESOURCE row yields three columns in order: calendar date,
                // START_DATE and END_DATE, each DBNull when missing.
                return JobLifecycleTests.Rows(this.store["AW_RESOURCE"].Where(r => ((byte[])r["RESOURCE_ID"]).SequenceEqual(id)).Select(r => new[] { calendar?["LAST_MODIFIED_DATE"] ?? DBNull.Value, r.TryGetValue("START_DATE", out object start) ? start : DBNull.Value, r.TryGetValue("END_DATE", out object end) ? end : DBNull.Value }));
            }

            // A CAPTURE_OBJECT read filtered by access type is taken as the document group list.
            if (sql.Contains("FROM CAPTURE_OBJECT CO") && sql.Contains("ACCESS_TOKEN.ACCESS_TYPE = @AccessType"))
            {
                return this.DocumentGroups(command);
            }

            // Any other read goes to SecurityTests.OfGroups, and a null result from it lets Run go
            // on to the store.
            return SecurityTests.OfGroups(this.store, command);
        }

        /// <summary>
        /// 054's list of document groups as SQL Server answers it: the latest version of each group of the category that the
        /// caller (or a group of his) may use the category of and holds an ACCESS_TOKEN row of the access type asked for.
        /// </summary>
        private DataTable DocumentGroups(DbCommand command)
        {
            // Parameter values are read from the command by name each time they are used.
            Func<string, object> parameter = name => command.Parameters[name].Value;
            // Byte arrays compare byte by byte and other values as decimals, so a short 1 and a
            // decimal 1.0m count as the same.
            Func<object, object, bool> same = (a, b) => a is byte[] x && b is byte[] y ? x.SequenceEqual(y) : Convert.ToDecimal(a) == Convert.ToDecimal(b);
            // The caller's groups from GROUP_MEMBERS, followed by the caller's own id.
            var holders = this.store["GROUP_MEMBERS"].Where(r => same(r["MEMBER_RESOURCE_ID"], parameter("@ResourceID"))).Select(r => r["GROUP_RESOURCE_ID"]).Concat(new[] { parameter("@ResourceID") }).ToList();
            // A column of the AW_RESOURCE row with this id; an id that is not a byte array, such
            // as DBNull, or no matching row gives DBNull.
            Func<object, string, object> resource = (id, column) => this.store["AW_RESOURCE"].Where(r => id is byte[] && same(r["RESOURCE_ID"], id)).Select(r => r[column]).DefaultIfEmpty(DBNull.Value).First();
            // Groups CAPTURE_OBJECT rows by id as text and keeps the highest VERSION of each, so
            // versions 1.0 and 2.0 of one group leave 2.0; that row must be in the asked category
            // and of one of the two asked object types, a holder must have access to its category,
            // and a holder must hold a token of the asked access type for its id and version.
            var groups = this.store["CAPTURE_OBJECT"].GroupBy(r => BinaryConverter.ConvertByteToString((byte[])r["ID"])).Select(g => g.OrderBy(r => Convert.ToDecimal(r["VERSION"])).Last())
                .Where(co => same(co["CATEGORY_ID"], parameter("@CategoryId")) && (same(co["OBJECT_TYPE"], parameter("@ObjectTypeDocGroup")) || same(co["OBJECT_TYPE"], parameter("@ObjectTypeShared")))
                    && this.store["CATEGORY_ACCESS"].Any(a => same(a["CATEGORY_ID"], co["CATEGORY_ID"]) && holders.Any(h => same(h, a["RESOURCE_ID"])))
                    && this.store["ACCESS_TOKEN"].Any(t => same(t["OWNER_ID"], co["ID"]) && same(t["VERSION"], co["VERSION"]) && same(t["ACCESS_TYPE"], parameter("@AccessType")) && holders.Any(h => same(h, t["RESOURCE_ID"]))));
            // Thirteen columns in this fixed order, with the resource name and type looked up for
            // the lock holder and for the last modifier.
            return JobLifecycleTests.Rows(groups.Select(co => new[] { co["ID"], co["VERSION"], co["NAME"], co["LOCKED_BY_USER"], co["LOCKED_BY_MODULE"], co["STATUS"], co["OBJECT_TYPE"], co["LAST_MODIFIED_DATE"], co["LAST_MODIFIED_USER"], resource(co["LOCKED_BY_USER"], "RESOURCE_NAME"), resource(co["LOCKED_BY_USER"], "RESOURCE_TYPE"), resource(co["LAST_MODIFIED_USER"], "RESOURCE_NAME"), resource(co["LAST_MODIFIED_USER"], "RESOURCE_TYPE") }));
        }

        /// <summary>
        /// The administrator's system query (the server's live work, whoever holds it) is summarised by priority, plainly and with
        /// a merged filter: the summary counts the live activities by priority without naming a resource.
        /// </summary>
        [Fact]
        public void TheAdministratorsSystemQueryIsSummarisedByPriority()
        {
            // One line per summary, giving the group count and the total.
            var summaries = new List<string>();
            var asked = new List<string>();
            // The hook records LIVE_ACTIVITY commands and returns null, so they still go on to
            // Answer and the store.
            this.Answers = c => { if (c.CommandText.Contains("FROM LIVE_ACTIVITY")) { asked.Add(c.CommandText); } return null; };
            this.Run(() =>
            {
                this.AddUsers();
                string session = this.LogOn("administrator");
                var query = new Query();
                // A System query named All Orders work in the default category, created for the
                // administrator's resource.
                query.CreateDefaultQuery("All Orders work", QueryType.System, new CategoryIdentity { Id = DefaultCategory }, new ResourceIdentity { Id = Administrator }, null);
                new QueryService().AddQuery(session, query, false);

                var activities = new ActivityService();
                // The same priority field is summarised once plainly and once with an empty
                // JobActivityFilterOverride.
                foreach (var summary in new[] { activities.GetActivitiesSummaryWithQuery(session, query.Identity, new ActivityField { FieldType = ActivityStandardField.Priority }),
                    activities.GetActivitiesSummaryWithQueryAndMergedFilter(session, query.Identity, new ActivityField { FieldType = ActivityStandardField.Priority }, new JobActivityFilterOverride()) })
                {
                    summaries.Add(summary.QueryResults.Count + " groups of " + summary.TotalCount);
                }
            });

            // LIVE_ACTIVITY is not among the store's tables, so both summaries are expected empty:
            // no groups and a total of 0.
            Assert.Equal(new[] { "0 groups of 0", "0 groups of 0" }, summaries);
            // Both summaries must send the grouped count of LIVE_ACTIVITY.PRIORITY, and neither
            // may mention RESOURCE_ID, so the system query is not narrowed to one resource.
            Assert.Equal(2, asked.Count(sql => sql.Contains("SELECT LIVE_ACTIVITY.PRIORITY, COUNT(LIVE_ACTIVITY.PRIORITY)") && !sql.Contains("RESOURCE_ID")));
        }

        /// <summary>
        /// A log-on by e-mail address through the SDK (002 LogOnWithEmailAddress2, to 007 at its address) logs on the user
        /// whose address it is, in any case, under her NT name (Carol's is DOM\CAROL), and a part of an address is refused.
        /// </summary>
        [Fact]
        public void ALogOnByEmailAddressLogsOnTheUserWhoseAddressItIsAndAPartOfAnAddressIsRefused()
        {
            const string Alice = "A2B2C3D4E5F60718293A4B5C6D7E8F90", Carol = "C2B2C3D4E5F60718293A4B5C6D7E8F90";
            DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.DisableLogOnWithoutPassword = false; // as a server that lets users log on by address is set

            // ByAddress answers the searches by address before Answer and the store see them.
            this.Answers = this.ByAddress;
            var answers = new List<string>();
            this.Run(() =>
            {
                // Each entry is id, resource name, NT name and e-mail address; Alice's address has
                // capitals, and Carol's NT name differs from her resource name.
                foreach (var user in new[] { new[] { Alice, "alice", "alice", "Alice@Example.test" }, new[] { Bob, "bob", "bob", "bob@example.test" }, new[] { Carol, "carol", @"DOM\CAROL", "carol@example.test" } })
                {
                    // These users get no CATEGORY_ACCESS rows, unlike those added by AddUsers.
                    new ResourceService().AddWorkerResource(SystemSession, new WorkerResource(new ResourceIdentity { Id = user[0], Name = user[1], EmailAddress = user[3] }) { NTName = user[2], Category = new CategoryIdentity { Id = DefaultCategory } }, new ResourceIdentityCollection());
                }

                using (new CoreServiceListener().Host<IUserService>("UserService").On("LogOnWithEmailAddress", a => this.users.LogOnWithEmailAddress((UserEmailIdentity)a[0], (DalsaTix.Core.Model.Authentication.AuthenticationProviderIdentity)a[1], (bool)a[2])))
                {
                    // The first three are whole addresses in other letter cases; bo is a part of
                    // an address and b% holds the LIKE wildcard, and both are expected to be
                    // refused.
                    foreach (string address in new[] { "alice@example.test", "bob@example.test", "Carol@Example.Test", "bo", "b%" })
                    {
                        try
                        {
                            // LogOnWithEmailAddress2 goes through the listener to this class's
                            // UserService; a ResourceId is recorded on success and the fault
                            // message on refusal.
                            answers.Add(new Agility.Sdk.Services.UserService().LogOnWithEmailAddress2(new Agility.Sdk.Model.Users.UserEmailIdentity { EmailAddress = address }).ResourceId);
                        }
                        catch (FaultException e)
                        {
                            answers.Add(e.Message);
                        }
                    }
                }
            });

            // Answers are recorded in the order the addresses are tried, so each expected item
            // pairs with one address.
            Assert.Equal(new[] { Alice, Bob, Carol, "BS_INVALID_EMAIL_RESOURCE", "BS_INVALID_EMAIL_RESOURCE" }, answers);
        }

        /// <summary>An address two users share (Dave's and Erin's, in other cases) is refused Resource_DuplicateEmailsFound through the SDK (002 LogOnWithEmailAddress2, to 007) in any case; Alice's own address logs her on.</summary>
        [Fact]
        public void AnAddressTwoUsersShareIsRefusedInAnyCaseAndAUsersOwnAddressLogsHerOn()
        {
            const string Alice = "A2B2C3D4E5F60718293A4B5C6D7E8F90";
            var server = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity;
            // Both flags are cleared on the global server entity, so Dave and Erin can be added
            // with addresses that differ only in case.
            server.DisableLogOnWithoutPassword = server.EnforceUniqueEmailForResources = false; // as a server that lets users log on by address, and share one, is set
            this.Answers = this.ByAddress;
            var answers = new List<string>();
            this.Run(() =>
            {
                foreach (var user in new[] { new[] { Alice, "alice", "alice@example.test" }, new[] { "D2B2C3D4E5F60718293A4B5C6D7E8F90", "dave", "Team@Example.test" }, new[] { "E2B2C3D4E5F60718293A4B5C6D7E8F90", "erin", "team@example.test" } })
                {
                    new ResourceService().AddWorkerResource(SystemSession, new WorkerResource(new ResourceIdentity { Id = user[0], Name = user[1], EmailAddress = user[2] }) { NTName = user[1], Category = new CategoryIdentity { Id = DefaultCategory } }, new ResourceIdentityCollection());
                }

                using (new CoreServiceListener().Host<IUserService>("UserService").On("LogOnWithEmailAddress", a => this.users.LogOnWithEmailAddress((UserEmailIdentity)a[0], (DalsaTix.Core.Model.Authentication.AuthenticationProviderIdentity)a[1], (bool)a[2])))
                {
                    // The shared address is tried in two letter cases, then Alice's own.
                    foreach (string address in new[] { "team@example.test", "TEAM@EXAMPLE.TEST", "alice@example.test" })
                    {
                        try
                        {
                            answers.Add(new Agility.Sdk.Services.UserService().LogOnWithEmailAddress2(new Agility.Sdk.Model.Users.UserEmailIdentity { EmailAddress = address }).ResourceId);
                        }
                        catch (FaultException e)
                        {
                            answers.Add(e.Message);
                        }
                    }
                }
            });

            // Both spellings of the shared address find two users and are refused with
            // Resource_DuplicateEmailsFound; Alice's address finds one user and logs her on.
            Assert.Equal(new[] { "Resource_DuplicateEmailsFound", "Resource_DuplicateEmailsFound", Alice }, answers);
        }

        /// <summary>SQL Server's answer to a search by address (LIKE, % standing for any text) and to the NT name read by the address (UPPER(...) = UPPER(...)).</summary>
        private DataTable ByAddress(DbCommand c) => Regex.Match(c.CommandText, @"^SELECT (.*?) from AW_RESOURCE.*WHERE (?:EMAIL_ADDRESS LIKE |UPPER\(EMAIL_ADDRESS\)= UPPER\()(@\w+)", RegexOptions.IgnoreCase | RegexOptions.Singleline) is var asked && asked.Success
            ? JobLifecycleTests.Rows(this.store["AW_RESOURCE"].Where(r => Regex.IsMatch(r["EMAIL_ADDRESS"] as string ?? string.Empty, "^" + Regex.Escape((string)c.Parameters[asked.Groups[2].Value].Value).Replace("%", c.CommandText.Contains(" LIKE ") ? ".*" : "%") + "$", RegexOptions.IgnoreCase))
                .Select(r => asked.Groups[1].Value == "NT_NAME" ? new[] { this.store["NT_RESOURCE"].First(n => ((byte[])n["RESOURCE_ID"]).SequenceEqual((byte[])r["RESOURCE_ID"]))["NT_NAME"] } : new[] { r["RESOURCE_ID"], r["RESOURCE_NAME"], r["EMAIL_ADDRESS"] }))
            : null;
    }
}
