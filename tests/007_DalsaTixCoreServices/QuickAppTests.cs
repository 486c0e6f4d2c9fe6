/*
 * Saves a new quick app and reads it back through QuickAppService, and checks who may open, lock,
 * save, unlock and delete one. Claims builds the quick app and its three-node process for a given
 * owner, and Listen hosts the core process and server services that saving and reading call. The
 * first test routes commands to a store of quick app, process, ACL and category tables, and treats
 * a session id as its resource id. The other two use AccessCheckTests for real logons and ACL
 * data, and each ends by checking that no QUICK_APP row remains.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// A quick app saved and read back through 007's QuickAppService as the designer saves a new one (its process, create-new-job
    /// and activity forms, work type and queries not yet made), on 017's repositories over the recording database, whose QUICK_APP,
    /// process, ACL and category rows JobLifecycleTests' store keeps; the core's process service, which the quick app's writer and
    /// reader call, is 007's ProcessService. A session's id is its resource's id here.
    /// </summary>
    [Collection("Repositories")]
    public sealed class QuickAppTests : IDisposable
    {
        /// <summary>
        /// Ann's resource id, which is also used directly as her session id.
        /// </summary>
        private const string Ann = "1A1B2C3D4E5F60718293A4B5C6D7E888";
        private const string DefaultCategory = "201F370CA5164F76ADDD8EEEFF666AF7";
        /// <summary>
        /// The tables the first test keeps. Commands on any other table read empty and report one
        /// changed row.
        /// </summary>
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("QUICK_APP", "ACCESS_CONTROL_ENTRY", "ACCESS_TOKEN", "BUSINESS_PROCESS", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "CATEGORY_ACCESS", "UI_LOCALISATION");

        public QuickAppTests()
        {
            DependencyInjector.Uninitialize();
            // Any session validates with its resource id equal to its session id. For example,
            // passing Ann's id as the session makes Ann the caller.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = ((SessionSummary)a[0]).SessionId, ResourceId = ((SessionSummary)a[0]).SessionId });
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = "7DF43CCDF24611D2804B00104B71BD10", ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AQuickAppWhoseFormsWorkTypeAndQueriesAreNewIsSavedAndReadBack()
        {
            // Ann may design quick apps and processes, in the default category.
            this.store["CATEGORY_ACCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte(DefaultCategory), ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann) });
            // Full control over both quick apps and workflow, together with the CATEGORY_ACCESS
            // row above, are the rights Ann holds for the save.
            foreach (AclType acl in new[] { AclType.QuickApps, AclType.Workflow })
            {
                this.store["ACCESS_CONTROL_ENTRY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann), ["ACL_TYPE"] = (short)acl, ["ACCESS_PERMISSION"] = (short)PermissionType.FullControl });
            }

            QuickApp read = null;
            using (Listen())
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                // Ann's id serves as the session, and the returned summary's id is the key the
                // read uses.
                QuickAppSummary saved = new QuickAppService().SaveQuickApp(Ann, Claims(Ann), false);
                read = new QuickAppService().GetQuickApp(Ann, saved.Id, false);
            }

            // The nodes come back in their saved order as their concrete types, so the expected
            // names follow Claims' start, activity and end.
            Assert.Equal("Claims: StartNode, OrdinaryActivity, EndNode", read.Name + ": " + string.Join(", ", read.AssociatedProcess.Nodes.Cast<Node>().Select(n => n.GetType().Name)));
        }

        /// <summary>
        /// The built-in administrator, logged on through 007's UserService, opens, changes and deletes the quick app he saved
        /// (025's session check giving him full rights); Bob, who holds no rights, is refused it.
        /// </summary>
        [Fact]
        public void TheBuiltInAdministratorOpensChangesAndDeletesAQuickAppAndAUserWithoutRightsIsRefused()
        {
            // The access-check fixture's store keeps the named tables, and its QUICK_APP table is
            // checked after the run.
            using (var users = new AccessCheckTests("QUICK_APP", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "UI_LOCALISATION"))
            {
                users.Run(() =>
                {
                    users.AddUsers();
                    string administrator = users.LogOn("administrator");
                    using (Listen())
                    {
                        var service = new QuickAppService();
                        // Saves a quick app owned by the system resource, then reads it back by
                        // the saved id as the administrator.
                        QuickApp read = service.GetQuickApp(administrator, service.SaveQuickApp(administrator, Claims(DalsaTix.Core.Model.Constants.ResourceConstants.SystemResourceId), false).Id, false);
                        read.Name = "Motor claims";
                        // QUICK_APP is empty after the single delete, so this save of the renamed
                        // copy replaced the first row rather than adding a second.
                        QuickAppIdentity saved = service.SaveQuickApp(administrator, read, false).Id;
                        Assert.Equal("Motor claims", service.GetQuickApp(administrator, saved, false).Name);
                        // Bob logs on without rights and is refused. Only the leading AccessDenied
                        // of the message is checked.
                        Assert.StartsWith("AccessDenied", Assert.ThrowsAny<Exception>(() => service.GetQuickApp(users.LogOn("bob"), saved, false)).Message);
                        service.DeleteQuickApp(administrator, saved, true, false);
                    }
                });

                Assert.Empty(users.store["QUICK_APP"]);
            }
        }

        /// <summary>
        /// The administrator's quick app, on which Bob holds read-write: Ann, who may design quick apps but holds no right on it, is
        /// refused its lock, save, unlock and delete; the administrator and Bob lock, save and unlock it, and Bob deletes it.
        /// </summary>
        [Fact]
        public void AUserWithoutRightsOnAQuickAppIsRefusedItsLockUnlockSaveAndDeleteWhichAReadWriteUserAndTheAdministratorMay()
        {
            using (var users = new AccessCheckTests("QUICK_APP", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "UI_LOCALISATION"))
            {
                users.Run(() =>
                {
                    users.AddUsers();
                    string administrator = users.LogOn("administrator");
                    foreach (AclType acl in new[] { AclType.QuickApps, AclType.Workflow })
                    {
                        // Grants Ann full control and Bob read-write on each ACL type, quick apps
                        // and workflow.
                        new SecurityService().AddACLData(administrator, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = AccessCheckTests.Ann }, AccessType = PermissionType.FullControl }, new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = AccessCheckTests.Bob }, AccessType = PermissionType.ReadWrite } }, (short)acl);
                    }

                    using (Listen())
                    {
                        var service = new QuickAppService();
                        QuickApp claims = Claims(DalsaTix.Core.Model.Constants.ResourceConstants.SystemResourceId);
                        // Bob is added, read-write, to both the quick app's design tokens and its
                        // process's update tokens. Ann is on neither, despite her ACL rights.
                        claims.DesignSettings.ResourceAccessTokens.Add(new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = AccessCheckTests.Bob }, AccessType = AccessType.Normal, PermissionType = PermissionType.ReadWrite });
                        claims.AssociatedProcess.Data.ResourceAccessTokens.Add(new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = AccessCheckTests.Bob }, AccessType = AccessType.Update, PermissionType = PermissionType.ReadWrite });
                        QuickAppIdentity saved = service.SaveQuickApp(administrator, claims, false).Id;
                        // The four guarded operations, each taking the session to act as. The save
                        // writes back the administrator's read of the app.
                        var calls = new Action<string>[] { s => service.LockQuickApp(s, saved), s => service.SaveQuickApp(s, service.GetQuickApp(administrator, saved, false), false), s => service.UnlockQuickApp(s, saved), s => service.DeleteQuickApp(s, saved, true, false) };
                        // Ann is refused all four with IOMPermissionDenied, so her ACL-type rights
                        // alone grant nothing on this app.
                        Assert.All(calls, call => Assert.StartsWith("IOMPermissionDenied", Assert.ThrowsAny<Exception>(() => call(users.LogOn("ann"))).Message));
                        service.UnlockQuickApp(administrator, saved);
                        foreach (string session in new[] { administrator, users.LogOn("bob") })
                        {
                            // The administrator and then Bob each lock, save and unlock in that
                            // order. Each round leaves the app unlocked for the next session and
                            // for the delete.
                            calls.Take(3).ToList().ForEach(call => call(session));
                        }

                        // Bob, who holds read-write, deletes the app, and the emptiness check
                        // after the run confirms it.
                        calls[3](users.LogOn("bob"));
                    }
                });

                Assert.Empty(users.store["QUICK_APP"]);
            }
        }

        /// <summary>A new quick app (its process Claims: start, Review, end) that <paramref name="owner"/> may design.</summary>
        private static QuickApp Claims(string owner)
        {
            // A process with a fresh id, version 0.01 and status New, authored and fully
            // controlled by owner.
            var process = new Process();
            process.Data.Identity.Id = BinaryConverter.GenerateGuid();
            process.Data.Identity.Name = "Claims";
            process.Data.Identity.Version = 0.01;
            process.Data.Status = ProcessStatusType.New;
            process.Data.Author.Id = owner;
            process.Data.ResourceAccessTokens.Add(new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = owner }, AccessType = AccessType.Update, PermissionType = PermissionType.FullControl });
            // The factory makes the nodes in the order start, ordinary activity, end, each tied to
            // the process's summary.
            var nodes = new[] { NodeType.StartPoint, NodeType.OrdinaryActivity, NodeType.EndPoint }.Select(type => NodeFactory.CreateNode(type, process.ProcessSummary, null)).ToArray();
            for (short i = 0; i < nodes.Length; i++)
            {
                // Ids run from 1 to 3. The middle node is named Review and the others take their
                // type name, such as StartNode.
                nodes[i].Identity.Id = (short)(i + 1);
                nodes[i].Identity.Name = i == 1 ? "Review" : nodes[i].GetType().Name;
                if (i > 0)
                {
                    // Links each node to the one before it in both directions, giving the chain 1
                    // to 2 to 3.
                    nodes[i - 1].Destinations.Add(new NodeSummary { Identity = nodes[i].Identity });
                    nodes[i].Origins.Add(new NodeSummary { Identity = nodes[i - 1].Identity });
                }

                process.Nodes.Add(nodes[i]);
            }

            // Marks the activity as directly after the start node and gives it an empty set of
            // advanced workflow rules.
            nodes[1].IsAfterStartNode = true;
            ((ActivityNode)nodes[1]).Resources.AdvanceWorkflowRules = new AdvancedWorkflowRules();
            // A create-new-job quick app in the default category, with its own new package id.
            var quickApp = new QuickApp { Name = "Claims", AppType = QuickAppType.CreateNewJob, AssociatedProcess = process, CategoryIdentity = new CategoryIdentity { Id = DefaultCategory }, PackageId = BinaryConverter.GenerateGuid() };
            // The owner's full control on the quick app's design settings, beside the process's
            // own token for the owner.
            quickApp.DesignSettings.ResourceAccessTokens.Add(new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = owner }, AccessType = AccessType.Normal, PermissionType = PermissionType.FullControl });

            return quickApp;
        }

        /// <summary>The core's process and server services at the listener, as the quick app's writer and reader call them.</summary>
        private static IDisposable Listen() => new CoreServiceListener().Host<IProcessService>("ProcessService")
                .On("SaveProcess2", a => new ProcessService().SaveProcess2((string)a[0], (Process)a[1], (SaveProcessOptions)a[2], (bool)a[3]))
                .On("GetProcess", a => new ProcessService().GetProcess((string)a[0], (ProcessIdentity)a[1], (bool)a[2]))
                .Host<IServerService>("ServerService").On("GetPageRenditions", a => new DalsaTix.Core.Model.Capture.PageRenditionCollection());
    }
}
