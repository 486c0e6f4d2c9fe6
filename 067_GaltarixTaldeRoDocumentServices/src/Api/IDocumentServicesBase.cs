/*
 * Base contract for loading one document or one folder by string id. Both load-flag parameters
 * default to All, and the service is disposable.
 */
using System;
using System.Linq;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Context;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    public interface IDocumentServicesBase : IDisposable
    {
        Document GetDocument(String docId, DocumentLoadFlags loadFlags = DocumentLoadFlags.All);

        Folder GetFolder(String id, FolderLoadFlags loadFlags = FolderLoadFlags.All);
    }
}
