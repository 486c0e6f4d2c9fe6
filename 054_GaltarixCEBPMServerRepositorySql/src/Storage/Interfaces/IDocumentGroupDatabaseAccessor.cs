/*
 * Contract for document group queries: groups with online learning enabled, the group owning a
 * document type, and loading a group shell under a version rule.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces
{
    internal interface IDocumentGroupDatabaseAccessor : IDatabaseService
    {
        DocumentGroupIdentityCollection GetOnlineLearningEnabledGroups();
        DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity);
        DocumentGroup LoadDocumentGroupShell(DocumentGroupIdentity documentGroupIdentity, RequestedVersion requestedVersion);
    }
}
