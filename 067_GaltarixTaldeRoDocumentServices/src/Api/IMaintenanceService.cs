using System;
using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    public interface IMaintenanceService : IDisposable
    {
        /// <summary>
        /// Returns at most maxDocumentCount documents, starting from fromTime.
        /// </summary>
        IEnumerable<DocumentIdentity> FindDocuments(DateTime fromTime, int maxDocumentCount);

        void DeleteFolderDocuments(string folderId, IEnumerable<string> docIds);

        /// <summary>
        /// Each tuple is a document type id together with a number.
        /// </summary>
        bool CheckDocumentTypeExistence(IEnumerable<Tuple<string, double>> documentTypeIdentities);

        /// <summary>
        /// The number of documents (Item1) and pages (Item2) of a document, or of a folder with its subfolders.
        /// </summary>
        Tuple<int, int> GetDocsAndPagesCount(string id, bool isFolder);
    }
}
