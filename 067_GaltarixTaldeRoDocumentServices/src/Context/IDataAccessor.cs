/*
 * Gets and saves documents and folders with load or save options, returns lighter info objects by
 * id, and exposes the repository and a ReportingSupport; ContextInfo can be set.
 */
using System;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Reporting;

namespace Galtarix.TaldeRo.DocumentServices.Context
{
    /// <summary>
    /// Object that encapsulate access to DB and retrieval of base objects.
    /// </summary>
    internal interface IDataAccessor : IDisposable
    {
        CommonInfo ContextInfo { get; set; }

        IRepository GetRepository();

        IDocument GetDocument(String id, DocumentLoadOptions docLoadOptions);

        IDocumentInfo GetDocumentInformation(string id);

        IDocument SaveDocument(IDocument document, SaveOptions options);

        IFolder GetFolder(string id, FolderLoadOptions folderLoadOptions);

        IFolderInfo GetFolderInformation(string id);

        IFolder SaveFolder(IFolder folder, SaveOptions options);

        /// <summary>
        /// BatchContextReportingSupport casts the accessor it is given to BatchDataAccessor, so
        /// that support needs this accessor type.
        /// </summary>
        ReportingSupport GetReportingSupport();
    }
}
