/*
 * Declares maintenance queries for documents from a given time, one capped by a maximum count, and
 * deletion of listed documents in one folder.
 */
using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
/// <summary>
/// Interface for Nightly Maintenance support methods
/// </summary>
    public interface IDocumentServicesMaintenance
    {
        IEnumerable<DocumentIdentity> GetDocumentsToDelete(DateTime fromTime);

        IEnumerable<DocumentIdentity> FindDocuments(DateTime fromTime, int maxDocumentCount);

        void DeleteFolderDocuments(
            string folderId, 
            IEnumerable<string> docIds);
    }
}
