/*
 * A store filled from an object id or from a loaded document or folder, read and written through
 * its get and save calls, then flushed and cleared; its PopulateStorage overloads take the same
 * arguments as ILocalSdkService.BeginLocalChangesOverData.
 */
using System;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation
{
    internal interface ILocalContextStorage : IDisposable
    {
        void PopulateStorage(string objectId, bool objectIsFolder);
        void PopulateStorage(IRepository repository, IDocument document);
        void PopulateStorage(IRepository repository, IFolder folder);

        void FlushStorageToDatabase();

        IRepository GetRepository();
        IDocument GetDocumentFromStorage();
        IDocument GetDocumentFromStorage(string id);
        void SaveDocumentToStorage(IDocument document);

        IFolder GetFolderFromStorage();
        IFolder GetFolderFromStorage(String id);
        void SaveFolderToStorage(IFolder folder);

        string GetStorageKey();
        void ClearStorage();
    }
}
