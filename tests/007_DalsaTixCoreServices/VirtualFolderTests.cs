/*
 * Tests a case's virtual folders through JobService, with session validation answered by a stub
 * that the constructor registers on the user repository. The first test adds a folder under the
 * root and reads its id back from the root's contents. It then adds a document to the folder,
 * renames the folder, finds both in a deeper listing, and deletes the folder, after which the root
 * is empty. The second test checks the fault codes for deleting the root, for adding a name twice,
 * and for an unknown session.
 */
using System;
using System.Linq;
using System.ServiceModel;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.VirtualFolders;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so the Repositories registration
    /// made in the constructor cannot clash with other classes in the collection.
    /// </summary>
    [Collection("Repositories")]
    public class VirtualFolderTests
    {
        private const string Session = "5C0F3E1A2B4D46E8A9B7C6D5E4F30211";
        private const string Root = ProcessConstants.VirtualFolderRootId;

        public VirtualFolderTests()
        {
            // Only the id Session validates, to a session of resource R-ANN; any other id gets a
            // blank Session, which the service refuses with InvalidSessionId.
            Repositories.Register<IUserRepository>().On("ValidateSession", args =>
                ((SessionSummary)args[0]).SessionId == Session ? new Session { SessionId = Session, ResourceId = "R-ANN" } : new Session());
        }

        private static int ErrorOf(Action call)
        {
            // ThrowsAny also accepts subclasses of FaultException; the fault code's name must be a
            // number, which is compared with an ErrorCode value, or int.Parse throws.
            return int.Parse(Assert.ThrowsAny<FaultException>(call).Code.Name);
        }

        [Fact]
        public void ACaseKeepsTheFoldersAndDocumentsAddedToItsVirtualFolders()
        {
            var service = new JobService();
            // A new case id per test gives each test its own folder tree.
            var caseIdentity = new CaseIdentity { CaseId = Guid.NewGuid().ToString("N").ToUpperInvariant() };

            service.AddFolderToVirtualFolder(Session, caseIdentity, Root, "Invoices", true);
            // Single needs the root to hold just the folder added above; its id is needed by the
            // calls that follow.
            string invoices = service.RetrieveVirtualFolderContents(Session, caseIdentity, Root, false, 2).Single().Subfolder.FolderId;
            service.AddDocumentToVirtualFolder(Session, caseIdentity, invoices, new VirtualFolderDocument { Reference = "DOC-1", Name = "March" });
            service.RenameFolderInVirtualFolder(Session, caseIdentity, invoices, "Paid", true);

            var contents = service.RetrieveVirtualFolderContents(Session, caseIdentity, Root, true, 3);
            Assert.Contains(contents, c => c.FolderName == "Paid");
            Assert.Contains(contents, c => c.DocumentReference == "DOC-1" && c.DocumentName == "March");

            service.DeleteFolderFromVirtualFolder(Session, caseIdentity, invoices, true);
            // Deleting the folder also takes away the document added to it.
            Assert.Empty(service.RetrieveVirtualFolderContents(Session, caseIdentity, Root, true, 3));
        }

        [Fact]
        public void TheRootCannotBeDeletedAFolderNameIsUniqueUnderItsParentAndAnUnknownSessionIsRefused()
        {
            var service = new JobService();
            var caseIdentity = new CaseIdentity { CaseId = Guid.NewGuid().ToString("N").ToUpperInvariant() };
            service.AddFolderToVirtualFolder(Session, caseIdentity, Root, "Letters", true);

            Assert.Equal((int)ErrorCode.CannotDeleteOrRenameRootVirtualFolder, ErrorOf(() => service.DeleteFolderFromVirtualFolder(Session, caseIdentity, Root, true)));
            Assert.Equal((int)ErrorCode.VirtualFolderAlreadyExists, ErrorOf(() => service.AddFolderToVirtualFolder(Session, caseIdentity, Root, "Letters", true)));
            // With the last argument false, adding the same name again raises no fault.
            service.AddFolderToVirtualFolder(Session, caseIdentity, Root, "Letters", false);
            Assert.Equal((int)ErrorCode.InvalidSessionId, ErrorOf(() => service.RetrieveVirtualFolderContents("00000000000000000000000000000000", caseIdentity, Root, true, 3)));
        }
    }
}
