/*
 * Runs the real core, integration and user services against an in-memory table store to check how
 * a robot site's projects are listed, which request reaches its server, and how a robot's assembly
 * and method are produced. Each test puts INTEGRATION_SITE or SERVER_DATA rows into the store. It
 * then opens a RecordingDatabase that sends commands on those tables to the store, and a
 * CoreServiceListener through which the code under test calls back into the user and integration
 * services. The constructor resets dependency injection, registers a fixed session answer and
 * caches server settings; Dispose undoes the cache entry and the injection. WithSites saves one
 * site of type Rest and one with no type and runs a callback for each, so every test that uses it
 * asserts on two results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Kapow;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// A Kapow site saved with its settings (its INTEGRATION_SITE row in <see cref="JobLifecycleTests.Store"/>), whose
    /// projects 007's KapowIntegrationService asks for: the service reads the site through the core's integration service and
    /// checks the session through the core's user service, both at their addresses here.
    /// </summary>
    [Collection("Repositories")]
    public sealed class KapowIntegrationTests : IDisposable
    {
        /// <summary>
        /// Serves as the caller's session, as the validated session's resource and as the cached
        /// system session, so every session check in these tests comes back with this one value.
        /// </summary>
        private const string Session = "7DF43CCDF24611D2804B00104B71BD10";
        /// <summary>
        /// Written in binary form into the first test's INTEGRATION_SITE row and asked for again as
        /// a string id, so the repository must convert it back to find the row.
        /// </summary>
        private const string Site = "5E4D3C2B1A0948F7E6D5C4B3A2F1E093";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with empty
        /// INTEGRATION_SITE and SERVER_DATA tables; commands on any other table never reach this
        /// store.
        /// </summary>
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("INTEGRATION_SITE", "SERVER_DATA");

        public KapowIntegrationTests()
        {
            // Clears registrations left by an earlier test in the collection before registering
            // this test's own.
            DependencyInjector.Uninitialize();
            // The lambda ignores its arguments, so any session passed to the user repository
            // validates as Session.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = Session });
            // Paired with RemoveItem in Dispose; two tests replace this entry with UpdateItem to
            // add a security key.
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = Session, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AKapowRestSitesProjectsAreListedWithoutEndingTheHost()
        {
            // The site's only setting is its communication type, so it carries no user name or
            // password.
            var settings = new IntegrationSiteSettingCollection { new IntegrationSiteSetting { Name = "Kapow Communication Type", Value = "Rest" } };
            // The row is written directly in the column layout the integration repository reads:
            // ids as bytes, settings serialized to XML, and the settings naming Rest.
            this.store["INTEGRATION_SITE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["UNIQUE_ID"] = BinaryConverter.ConvertStringToByte(Site), ["ADD_IN"] = BinaryConverter.ConvertStringToByte("C455AF48D8DC4B7C834437ACEE38C092"), ["NAME"] = "Robots", ["WEBSERVICE_URL"] = "http://localhost:18487/kapow", ["LOCATION"] = string.Empty, ["LAST_MODIFIED_DATE"] = DateTime.Now, ["LAST_MODIFIED_RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Session), ["SETTINGS_XML"] = XmlConverter.ConvertToXml(settings), ["CATEGORY_ID"] = new byte[16] });
            KapowProjectIdentityCollection projects = null;
            Exception failure = null;
            // Reads and writes on store tables go to the store; any other query gets an empty
            // table and any other change reports one row affected. The listener forwards
            // ValidateSession and GetIntegrationSite to new service objects, casting the call's
            // arguments back to their types.
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            using (new CoreServiceListener().Host<IUserService>("UserService").On("ValidateSession", a => new UserService().ValidateSession((string)a[0]))
                .Host<IIntegrationService>("IntegrationService").On("GetIntegrationSite", a => new IntegrationService().GetIntegrationSite((string)a[0], (IntegrationSiteIdentity)a[1], (bool)a[2])))
            {
                // On a thread of a small stack of its own, so that a call that never ends shows soon.
                var call = new Thread(() => { try { projects = new KapowIntegrationService().GetProjects(Session, new IntegrationSiteIdentity { Id = Site }); } catch (Exception e) { failure = e; } }, 1 << 20);
                // The second constructor argument, 1 << 20, is a maximum stack size of 1,048,576
                // bytes; an exception is stored in failure because one thrown on this thread would
                // not reach xUnit.
                call.Start();
                // Join returns false if the call is still running after a minute, which fails the
                // test; the thread itself is not stopped.
                Assert.True(call.Join(TimeSpan.FromMinutes(1)));
            }

            // The robot server's client (a stand-in here) lists no project.
            Assert.Null(failure);
            // Assert.Empty also fails on a null result, so the call must return a collection and
            // that collection must have no items.
            Assert.Empty(projects);
        }

        [Fact]
        public void TheQuickRpaProjectsOfAKapowSiteOfTypeRestAndOfOneWithNoTypeAreAskedOfItsServer()
        {
            // The sites' server: a listener on a free local port, answering the QuickRPA project list (and noting who asked what).
            const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
            // Replaces the cached settings with a copy that carries a security key; the same key
            // goes into the SERVER_DATA row below.
            ServerSettingsCache.UpdateItem(new ServerSettings { SystemSessionId = Session, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975", ServerEntity = new ServerSettingsServerEntity { SecurityKey = Key } });
            // Binding to port 0 lets the system choose a free loopback port, which is read and
            // then released so that HttpListener can take it.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            string server = "http://localhost:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var asked = new List<string>();
            var http = new System.Net.HttpListener();
            // HttpListener prefixes must end with "/", which the URL built above does.
            http.Prefixes.Add(server);
            http.Start();
            new Thread(() =>
            {
                // Loops until http.Stop in the finally block below; GetContext then throws, and
                // the catch ends the thread.
                while (http.IsListening)
                {
                    try
                    {
                        var context = http.GetContext();
                        // Each request records its path and its Authorization header; the final
                        // assertion compares both.
                        asked.Add(context.Request.Url.AbsolutePath + " " + context.Request.Headers["Authorization"]);
                        // Every request gets the same two projects, whatever its path, so each
                        // site should list "Orders Invoices".
                        byte[] body = System.Text.Encoding.UTF8.GetBytes("[{\"name\":\"Orders\"},{\"name\":\"Invoices\"}]");
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }) { IsBackground = true }.Start();

            // The settings XML nests the same key, so reading server settings from the database
            // yields what the cache already holds.
            this.store["SERVER_DATA"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["BAM_SYSTEM_SESSION_ID"] = new byte[16], ["SERVER_SETTINGS"] = "<ServerSettingsServerEntity><ServerSettingsServerEntity><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>" });
            var listed = new List<string>();
            try
            {
                using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
                using (new CoreServiceListener().Host<IIntegrationService>("IntegrationService").On("GetIntegrationSite", a => new IntegrationService().GetIntegrationSite((string)a[0], (IntegrationSiteIdentity)a[1], (bool)a[2])))
                {
                    // Two sites saved as the designer saves them: one of type Rest, one that names no type.
                    foreach (var type in new[] { "Rest", null })
                    {
                        // Concatenating null gives the untyped site the name "Robots " and the URL
                        // server + "kapow", and the Rest site server + "kapowRest"; the assertion
                        // relies on these two paths.
                        var site = new IntegrationSite { Name = "Robots " + type, WebServiceUrl = server + "kapow" + type };
                        site.Identity.AddInId.Id = "C455AF48D8DC4B7C834437ACEE38C092";
                        site.Identity.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                        // These two settings become the Basic credentials "rpa:pa55" that the
                        // server should receive.
                        site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "User Name", Value = "rpa" });
                        site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "Password", Value = "pa55" });
                        if (type != null)
                        {
                            site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "Kapow Communication Type", Value = type });
                        }

                        // The site is written through RecordingDatabase into INTEGRATION_SITE, and
                        // the returned identity is what the project query asks for.
                        var identity = new IntegrationService().AddIntegrationSite(Session, site);
                        // Project names are joined with spaces, for example "Orders Invoices", one
                        // entry per site in loop order.
                        listed.Add(string.Join(" ", new KapowIntegrationService().GetQuickRPAProjects(Session, identity).Select(p => p.Name)));
                    }
                }
            }
            finally
            {
                // Runs even if a call throws, so the listener thread always ends.
                http.Stop();
            }

            // The standard Basic form: the Base64 of "user:password" after "Basic ".
            string basic = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("rpa:pa55"));
            Assert.Equal(new[] { "Orders Invoices", "Orders Invoices" }, listed);
            // Both sites, typed or not, are expected to call api/QuickRPA/Projects below their own
            // URL with the same credentials, the Rest site first.
            Assert.Equal(new[] { "/kapowRest/api/QuickRPA/Projects " + basic, "/kapow/api/QuickRPA/Projects " + basic }, asked);
        }

        /// <summary>
        /// A robot step on a Kapow site of type Rest and on one that names no type, run as the worker runs a .NET step: the
        /// robot's assembly is generated and compiled (a robot of no inputs, as the robot server's client, a stand-in, describes it),
        /// and the step runs up to the robot server, whose stand-in refuses to run the robot (NotSupportedException, which the
        /// communicator reports as a ServerSystemError fault).
        /// </summary>
        [Fact]
        public void ARobotStepsAssemblyIsCompiledForASiteOfTypeRestAndForOneWithNoType()
        {
            // Gets one "<dll count> <fault type>" entry per site from WithSites.
            var compiled = new List<string>();
            this.WithSites((name, identity) =>
            {
                // A new Guid suffix keeps the robot's name unique, so the file search below finds
                // only the assembly compiled by this call and none from an earlier run.
                string robot = "Approve" + Guid.NewGuid().ToString("N");
                // The mapping passes the session inline and builds robotSettings from the saved
                // site's id, name and add-in id and the project "Orders"; the "ret" parameter
                // receives the RobotOutput.
                string mapping = "<parameters><param name=\"sessionId\" direction=\"in\" datatype=\"System.String\" source=\"inline\" value=\"" + Session + "\"/><param name=\"robotSettings\" direction=\"in\" datatype=\"DalsaTix.Core.Model.Integration.Kapow.RobotSettings\">"
                    + "<member name=\"IntegrationSiteIdentity\" type=\"DalsaTix.Core.Model.Integration.IntegrationSiteIdentity\"><member name=\"Id\" type=\"System.String\" source=\"inline\" value=\"" + identity.Id + "\"/><member name=\"Name\" type=\"System.String\" source=\"inline\" value=\"" + name + "\"/><member name=\"AddInId\" type=\"DalsaTix.Core.Model.Integration.IntegrationAddInIdentity\"><member name=\"Id\" type=\"System.String\" source=\"inline\" value=\"C455AF48D8DC4B7C834437ACEE38C092\"/></member></member>"
                    + "<member name=\"ProjectIdentity\" type=\"DalsaTix.Core.Model.Integration.Kapow.KapowProjectIdentity\"><member name=\"Name\" type=\"System.String\" source=\"inline\" value=\"Orders\"/></member></param><param name=\"Return Parameter\" direction=\"ret\" datatype=\"DalsaTix.Core.Model.Integration.Kapow.RobotOutput\"/></parameters>";
                object outputs = null;
                // The class name is the robot's name under DalsaTix.Integration.Kapow.Robot and
                // the method is ExecuteRobot; Record.Exception captures the refusal so that the
                // file check still runs.
                var refused = Record.Exception(() => new DalsaTix.Core.DotNetController().ExecuteClrComponent2(false, 0, string.Empty, "DalsaTix.Integration.Kapow.Robot." + robot, "ExecuteRobot", mapping, 1, 0, new object[0], ref outputs, 0));
                // Counts the DLLs under the output folder whose names contain "Orders_<robot>_".
                // The `as` cast with `?.` gives an empty type name when the exception is not that
                // fault.
                compiled.Add(System.IO.Directory.GetFiles(FileAccessor.GetOutputFolder, "*Orders_" + robot + "_*.dll", System.IO.SearchOption.AllDirectories).Length
                    + " " + (refused as System.ServiceModel.FaultException<DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail>)?.Detail.ExceptionDetail.Type);
            });

            // One compiled assembly and the same refusal are expected for each site.
            Assert.Equal(new[] { "1 System.NotSupportedException", "1 System.NotSupportedException" }, compiled);
        }

        /// <summary>
        /// The designer asks 007 for a robot's method on a Kapow site of type Rest and on one that names no type: the robot's
        /// assembly is generated and compiled, and its ExecuteRobot takes the session and the robot settings (the robot server's
        /// client, a stand-in, describes a robot of no inputs).
        /// </summary>
        [Fact]
        public void TheDesignerIsAnsweredARobotsMethodOnASiteOfTypeRestAndOnOneWithNoType()
        {
            var methods = new List<string>();
            this.WithSites((name, identity) =>
            {
                var robot = new KapowRobotIdentity { Name = "Approve" + Guid.NewGuid().ToString("N"), Project = new KapowProjectIdentity { Name = "Orders" } };
                // Asks for the method of a robot with a unique name in the project "Orders" on
                // each saved site.
                var method = new KapowIntegrationService().InterrogateRobotComponentMethod(Session, identity, robot);
                // Formats the answer as MethodId(parameter names), for example
                // "ExecuteRobot(sessionId, robotSettings, Return Parameter)".
                methods.Add(method.MethodId + "(" + string.Join(", ", method.ParametersInfo.Select(p => p.Name)) + ")");
            });

            // Distinct folds the two sites' answers into one, so any difference between the Rest
            // site and the untyped site adds a second entry and fails the test.
            Assert.Equal(new[] { "ExecuteRobot(sessionId, robotSettings, Return Parameter)" }, methods.Distinct());
        }

        /// <summary>Two Kapow sites saved as the designer saves them, of type Rest and of no type, and a call for each.</summary>
        private void WithSites(Action<string, IntegrationSiteIdentity> call)
        {
            const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
            // The same key setup as the project-listing test: cached settings and a SERVER_DATA
            // row carrying one security key.
            ServerSettingsCache.UpdateItem(new ServerSettings { SystemSessionId = Session, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975", ServerEntity = new ServerSettingsServerEntity { SecurityKey = Key } });
            this.store["SERVER_DATA"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["BAM_SYSTEM_SESSION_ID"] = new byte[16], ["SERVER_SETTINGS"] = "<ServerSettingsServerEntity><ServerSettingsServerEntity><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>" });
            // Unlike the project-listing test, the listener also hosts ValidateSession, because
            // the robot calls check the session through the user service.
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            using (new CoreServiceListener().Host<IUserService>("UserService").On("ValidateSession", a => new UserService().ValidateSession((string)a[0]))
                .Host<IIntegrationService>("IntegrationService").On("GetIntegrationSite", a => new IntegrationService().GetIntegrationSite((string)a[0], (IntegrationSiteIdentity)a[1], (bool)a[2])))
            {
                foreach (var type in new[] { "Rest", null })
                {
                    // No space here, so the names are "RobotsRest" and "Robots", and the URLs end
                    // in "kapowRest" and "kapow".
                    var site = new IntegrationSite { Name = "Robots" + type, WebServiceUrl = "http://localhost:18487/kapow" + type };
                    site.Identity.AddInId.Id = "C455AF48D8DC4B7C834437ACEE38C092";
                    site.Identity.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "User Name", Value = "rpa" });
                    site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "Password", Value = "pa55" });
                    if (type != null)
                    {
                        site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "Kapow Communication Type", Value = type });
                    }

                    // The callback runs inside both using blocks, so it sees the same store and
                    // listener that saved the site.
                    call(site.Name, new IntegrationService().AddIntegrationSite(Session, site));
                }
            }
        }
    }
}
