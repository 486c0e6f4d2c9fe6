/*
 * Contract for building a document group synchronized against the state held by a given project
 * manager.
 */
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    public interface IGroupSynchronizer
    {
        DocumentGroup GetSynchronizedDocumentGroup(DocumentGroup originalDocumentGroup, IProjectManager targetStateProjectManager);
    }
}
