/*
 * Starts local changes on one document or folder, given by id or as a loaded object with its
 * repository, exposes that object, and ends the changes.
 */
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    public interface ILocalSdkService
    {
        void BeginLocalChangesOverData(string objectId, bool objectIsFolder);
        void BeginLocalChangesOverData(IRepository repository, IDocument document);
        void BeginLocalChangesOverData(IRepository repository, IFolder folder);

        IDocument GetLocalContextDocument();
        IFolder GetLocalContextFolder();
        void EndLocalChanges();
    }
}
