/*
 * Tests how the destination reaches the SDK. The static helpers parse form version strings. Admin
 * form listing, user shortcuts and taking a scan activity go through SDK service calls: with
 * nothing listening, each call fails with EndpointNotFoundException, and its stack trace names the
 * SDK method. Two tests run against in-process listeners set up by OnThePlatform. The SDK services
 * there forward to the real SDK and core service classes, which read a RecordingDatabase whose
 * Answer function supplies rows for category, form and group-membership queries. Static state in
 * DependencyInjector and ServerSettingsCache is reset before the run and again after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Agility.Sdk.Model.Users;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Services;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.TaldeRo;
using Galtarix.DORDALIX.Services.Implementation.Administrative;
using Tests.Common;
using Tests.CoreServices;
using Xunit;
using static Tests.Common.RecordingDatabase;
using DeviceService = Galtarix.DORDALIX.Services.Implementation.DeviceService;
using Profile = Galtarix.DORDALIX.DataModel.Common.Setup.Profile;
using Sdk = Agility.Sdk.Model.Interfaces.Services;
using Session = DalsaTix.Core.Model.Users.Session;
using SessionSummary = DalsaTix.Core.Model.Users.SessionSummary;
using Shortcut = Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut;

namespace Tests.GaltarixDORDALIXServicesImplementation
{
    // tests/App.config points the SDK services at localhost:18484, where nothing listens: the
    // calls leave through the SDK client and fail there.
    public class TaldeRoPlatformTests
    {
        [Fact]
        public void ScanActivityFormVersionGivesTheActivityAndTheDeviceButtonId()
        {
            // The format is count:node:name, and the name may itself contain a colon, so only the
            // first two colons split.
            const string formVersion = "2:17:Scan: invoices";

            Assert.Equal("Scan: invoices", TaldeRoScanActivityDestination.GetActivityNameFromFormVersion(formVersion));
            Assert.Equal("17", TaldeRoScanActivityDestination.GetNodeIdFromFormVersion(formVersion));
            // The leading number is the embedded process count.
            Assert.Equal(2, TaldeRoScanActivityDestination.GetEmbeddedProcessCountFromFormVersion(formVersion));
            var button = new ClientButton { ButtonID = "0f3c5e8a9b7d4e21a6c4d2b1e0f9a8c7", FormVersion = formVersion };
            // The global id joins ButtonID, count and node id with hyphens: "...c7" + "-2" +
            // "-17".
            Assert.Equal("0f3c5e8a9b7d4e21a6c4d2b1e0f9a8c7-2-17", TaldeRoScanActivityDestination.BuildGlobalIdString(button));
        }

        [Fact]
        public void AdminFormListAsksTheSdkFormService()
        {
            // The stack trace shows that the failed call passed through the SDK form service's
            // GetForms, which proves the route without any server answering.
            var e = Assert.Throws<EndpointNotFoundException>(() => new AdminFormService().GetAll());
            Assert.Contains("TaldeRo.Sdk.FormService.GetForms", e.StackTrace);
        }

        [Fact]
        public void UsersShortcutsAskTheSdkForTheUsersSession()
        {
            var destination = new TaldeRoDestination(new DordalixDestinationContext { UserID = "jdoe" });
            // The shortcut lookup first asks the SDK for the user's session, so that is where the
            // call fails.
            var e = Assert.Throws<EndpointNotFoundException>(() => destination.GetShortcutsForUserOrderByName(null));
            Assert.Contains("TaldeRo.Sdk.UserService.GetSession", e.StackTrace);
        }

        /// <summary>
        /// The test ids are 32-hex-digit strings in the form BinaryConverter turns into bytes; only
        /// the last digits differ, so each one is distinct.
        /// </summary>
        private const string Ann = "1A1B2C3D4E5F60718293A4B5C6D7E801", Bob = "1A1B2C3D4E5F60718293A4B5C6D7E802", Clerks = "1A1B2C3D4E5F60718293A4B5C6D7E803", Cy = "1A1B2C3D4E5F60718293A4B5C6D7E804";
        /// <summary>
        /// Everyone is the resource id of the token rows that apply to any user. Finance and
        /// Invoices are the category ids.
        /// </summary>
        private const string Everyone = "7DF43CCDF24611D2804B00104B71BD15", Finance = "2A1B2C3D4E5F60718293A4B5C6D7E801", Invoices = "2A1B2C3D4E5F60718293A4B5C6D7E802";
        /// <summary>
        /// Each form name maps to the id that Answer writes as that form's key.
        /// </summary>
        private static readonly Dictionary<string, string> Forms = new Dictionary<string, string> { ["Clerks"] = "3A1B2C3D4E5F60718293A4B5C6D7E801", ["Most"] = "3A1B2C3D4E5F60718293A4B5C6D7E802", ["Open"] = "3A1B2C3D4E5F60718293A4B5C6D7E803" };

        [Fact]
        public void UsersShortcutsAreTheFormsTheirAccessRowsAllowAndTheirCategoriesUnderAPathItsSubcategories()
        {
            OnThePlatform(() =>
            {
                var ann = new TaldeRoDestination(new DordalixDestinationContext { UserID = "ann" });
                // ann gets all three forms by name: Clerks through her group, Most as allowed by
                // default, and Open. bob gets only Open, because Most denies him and Clerks is
                // limited to the group.
                Assert.Equal(new[] { "Clerks", "Most", "Open" }, ann.GetShortcutsForUserOrderByName(null).Select(f => f.Name));
                Assert.Equal(new[] { "Open" }, new TaldeRoDestination(new DordalixDestinationContext { UserID = "bob" }).GetShortcutsForUserOrderByName(null).Select(f => f.Name));
                // Passing the Finance path gives its subcategories, and of those ann may see only
                // Invoices.
                Assert.Equal("Invoices", Assert.Single(ann.GetCategoriesForUserOrderByName(new[] { Finance })).DisplayName);
            });
        }

        [Fact]
        public void DeviceProfilesShortcutsAreItsFormsForEveryUser()
        {
            // The buttons of a device's profile (DeviceService.LoadTaldeRoShortcuts): its forms, whatever the user's rows.
            var load = typeof(DeviceService).GetMethod("LoadTaldeRoShortcuts", BindingFlags.NonPublic | BindingFlags.Instance);
            OnThePlatform(() =>
            {
                foreach (var user in new[] { "ann", "bob", "cy" })
                {
                    // The profile lists all three form ids. cy has no category access rows at all
                    // and still gets every form.
                    var shortcuts = (IList<Shortcut>)load.Invoke(new DeviceService(), new object[] { new DordalixDestinationContext { UserID = user }, new Profile { AssociatedForms = Forms.Values.ToList() }, null });
                    Assert.Equal(new[] { "Clerks", "Most", "Open" }, shortcuts.Select(f => f.Name));
                }
            });
        }

        private static void OnThePlatform(Action act)
        {
            // The forms' ACCESS_TOKEN rows as 017's form writer stores them: Open allowed to anyone, Most allowed by default
            // with Bob denied, Clerks allowed to the group Clerks (Ann is its member) only; all in Finance, which Ann and Bob may see.
            var tokens = new[] { ("Clerks", Everyone, PermissionType.Deny), ("Clerks", Clerks, PermissionType.Allow), ("Most", Everyone, PermissionType.Allow), ("Most", Bob, PermissionType.Deny), ("Open", Everyone, PermissionType.Allow) };
            // An in-memory store of two tables, answered through Store.Read for commands that name
            // one of them.
            var store = new JobLifecycleTests.Store("CATEGORY", "CATEGORY_ACCESS");
            store["CATEGORY"].Add(new Dictionary<string, object> { ["CATEGORY_ID"] = Bytes(Finance), ["NAME"] = "Finance", ["DESCRIPTION"] = DBNull.Value, ["PARENT_CATEGORY_ID"] = DBNull.Value });
            store["CATEGORY"].Add(new Dictionary<string, object> { ["CATEGORY_ID"] = Bytes(Invoices), ["NAME"] = "Invoices", ["DESCRIPTION"] = DBNull.Value, ["PARENT_CATEGORY_ID"] = Bytes(Finance) });
            // Access rows: Ann and Bob may see Finance, and only Ann may see Invoices.
            foreach (var access in new[] { (Finance, Ann), (Finance, Bob), (Invoices, Ann) })
            {
                store["CATEGORY_ACCESS"].Add(new Dictionary<string, object> { ["CATEGORY_ID"] = Bytes(access.Item1), ["RESOURCE_ID"] = Bytes(access.Item2) });
            }

            // Answer builds the result for each command the recording database receives.
            DataTable Answer(DbCommand c)
            {
                string sql = JobLifecycleTests.Store.Bound(c);
                // Is checks that the parameter is present and that its byte value equals the given
                // id's bytes.
                bool Is(string parameter, string id) => c.Parameters.Contains(parameter) && ((byte[])c.Parameters[parameter].Value).SequenceEqual(Bytes(id));
                var rows = new DataTable();
                // The system resource's query joins no ACCESS_TOKEN (every form); with runtime security a row a token of the
                // form, else a row a form that has a token of the resource or of its group.
                bool system = !sql.Contains("JOIN ACCESS_TOKEN ACCESS"), runtime = sql.Contains("ACCESSRESOURCEID");
                // Form rows are returned for the system query, or for a Form access-type query
                // whose @CategoryResourceId is a resource with a category access row. Other form
                // queries get no rows.
                if (sql.Contains("FORM_TYPE TYPE") && (system || Convert.ToInt16(c.Parameters["@AccessType"].Value) == (short)PermissionTargetType.Form && store["CATEGORY_ACCESS"].Any(r => Is("@CategoryResourceId", BinaryConverter.ConvertByteToString((byte[])r["RESOURCE_ID"])))))
                {
                    // All tokens are used for the system or runtime queries. Otherwise only the
                    // queried resource's own tokens are used, plus the Clerks group's token when
                    // that resource is Ann. Runtime keeps every token as its own row; the other
                    // queries get one row per form, from its first token.
                    foreach (var (form, resource, permission) in tokens.Where(t => system || runtime || Is("@ResourceID", t.Item2) || t.Item2 == Clerks && Is("@ResourceID", Ann)).GroupBy(t => runtime ? (object)t : t.Item1).Select(g => g.First()))
                    {
                        // Each form row has sixteen columns, and the last two (the token's
                        // resource and permission) are cut off for the non-runtime query, leaving
                        // fourteen.
                        rows.Merge(Row(new object[] { Bytes(Forms[form]), form, 1.0, DBNull.Value, DBNull.Value, (short)1, Bytes(Finance), "Finance", DBNull.Value, DBNull.Value, "Ann", DateTime.Now, DBNull.Value, (short)FormStatus.Released, Bytes(resource), (short)permission }.Take(runtime ? 16 : 14).ToArray()));
                    }
                }

                // A group-membership query for Ann returns one row for the group Clerks. Any other
                // command goes to the store if it names one of its tables, or else receives the
                // form rows built above, which may be empty.
                return sql.Contains("FROM GROUP_MEMBERS WITH (NOLOCK) WHERE MEMBER_RESOURCE_ID = @ResourceId") && Is("@ResourceId", Ann)
                    ? Row(Bytes(Clerks), "Clerks", (short)ResourceType.GroupOfWorkers, 0, 0, 0, DBNull.Value, (short)0, DBNull.Value, DBNull.Value)
                    : store.TableOf(c) != null ? store.Read(c) : rows;
            }

            var users = new Dictionary<string, string> { ["ann"] = Ann, ["bob"] = Bob, ["cy"] = Cy };
            // Registrations from other tests are cleared, so only the fakes below answer.
            DependencyInjector.Uninitialize();
            // The session repository fake echoes the session id back as both SessionId and
            // ResourceId.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = ((SessionSummary)a[0]).SessionId, ResourceId = ((SessionSummary)a[0]).SessionId });
            // The system session and server ids are cached for the services that read them;
            // RemoveItem takes them out again in finally.
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = "7DF43CCDF24611D2804B00104B71BD10", ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
            // 060 asks the SDK client (084) for the user's session, forms and categories; the SDK services (002) answer at their
            // address and call the core's (007) at theirs, which read them over the recording database. A session's id is its
            // resource's id here.
            try
            {
                // The database is opened first, then the SDK listener at the address the SDK
                // client uses, then the core listener at its own default address. They are
                // disposed in reverse order after act returns.
                using (new RecordingDatabase { Rows = Answer })
                using (new CoreServiceListener("http://localhost:18484/sdk/").Host<Sdk.IUserService>("UserService").Host<Sdk.IFormService>("FormService").Host<Sdk.ICategoryService>("CategoryService")
                    .On("GetSession", a => new Agility.Sdk.Model.Users.Session { SessionId = users[((UserIdentity2)a[0]).UserId], ResourceId = users[((UserIdentity2)a[0]).UserId] })
                    .On("GetForms", a => new Agility.Sdk.Services.FormService().GetForms((string)a[0], (Agility.Sdk.Model.Forms.FormFilter)a[1]))
                    .On("GetCategories", a => new Agility.Sdk.Services.CategoryService().GetCategories((string)a[0], (Agility.Sdk.Model.Categories.CategoryFilter)a[1])))
                using (new CoreServiceListener().Host<IFormService>("FormService").Host<ICategoryService>("CategoryService")
                    .On("GetForms", a => new FormService().GetForms((string)a[0], (FormFilter)a[1]))
                    .On("GetCategories", a => new CategoryService().GetCategories((string)a[0], (CategoryFilter)a[1])))
                {
                    act();
                }
            }
            finally
            {
                // Cleanup runs even when act fails, so later tests start without these
                // registrations.
                ServerSettingsCache.RemoveItem();
                DependencyInjector.Uninitialize();
            }
        }

        /// <summary>
        /// Converts a hex id to the bytes stored in the database rows and compared by Is.
        /// </summary>
        private static byte[] Bytes(string id) => BinaryConverter.ConvertStringToByte(id);

        [Fact]
        public void ScanActivityIsTakenThroughTheSdkActivityService()
        {
            // No activity service listens, so the stack trace of the failed call shows that
            // TakeActivity went through the SDK activity service.
            var e = Assert.Throws<EndpointNotFoundException>(() => TaldeRoServiceHelper.TakeActivity("SESSION", "0f3c5e8a9b7d4e21a6c4d2b1e0f9a8c7", "Scan", "17", 2));
            Assert.Contains("TaldeRo.Sdk.ActivityService.TakeActivity", e.StackTrace);
        }
    }
}
