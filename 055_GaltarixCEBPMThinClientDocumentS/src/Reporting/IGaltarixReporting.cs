namespace Galtarix.CEBPM.ThinClient.DocumentServices.Reporting
{
    using System;
    using System.Collections.Generic;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
    using Galtarix.Reporting.Integration;
    using Galtarix.Reporting.Integration.API;
    using IDocument = Galtarix.CEBPM.DataLayer.Api.IDocument;

    /// <summary>
    /// Galtarix Reporting Interface class
    /// </summary>
    public interface IGaltarixReporting
    {
        /// <summary>
        /// Gets or sets current Session
        /// </summary>
        SessionData Session { get; set; }

        /// <summary>
        /// Serializes Batch
        /// </summary>
        /// <returns>Serialization of Batch</returns>
        string SerializeBatch();

        /// <summary>
        /// Closes Batch session
        /// </summary>
        /// <param name="sessionData">session data</param>
        /// <param name="state">Tells how the Batch has closed</param>
        /// <param name="documents">list of documents</param>
        void CloseBatchSession(SessionData sessionData, BatchState state, IEnumerable<IDocument> documents);

        /// <summary>
        /// When some Documents belonging to a Batch aren't changed, the Batch Session may not be closed through the
        /// normal <see cref="CloseBatchSession"/> method, so this other method, designed for this situation, must be
        /// used instead
        /// </summary>
        /// <param name="sessionData">session data</param>
        /// <param name="state">Tells how the Batch has closed</param>
        /// <param name="changedDocuments">List of documents that has been changed</param>
        /// <param name="unchangedDocumentIds">List of document identifier that has NOT been changed</param>
        void CloseBatchSessionWithSomeDocumentsNotChanged(SessionData sessionData, BatchState state, IEnumerable<IDocument> changedDocuments, IEnumerable<DocumentPartialData> unchangedDocumentIds);
            /// <summary>
        /// Notifies that a new Document has been created inside a Batch in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pagseIds">List of pages identifier</param>
        void ReportCreateDocument(string docId, IEnumerable<string> pagseIds);
        /// <summary>
        /// Notifies that a Folder has been deleted in KCM
        /// </summary>
        /// <param name="folder">Folder instance</param>
        void ReportDeleteFolder(IFolder folder);
        /// <summary>
        /// Notifies that a Document has been deleted in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="deletedPagesIds">List of pages identifier deleted.</param>
        void ReportDeleteDocument(string docId, IEnumerable<string> deletedPagesIds);
        /// <summary>
        /// Notifies that a Document has been moved in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="movedPagesIds">List of moved pages identifier.</param>
        void ReportMoveDocument(string docId, IEnumerable<string> movedPagesIds);
        /// <summary>
        /// Notifies that a Document has been copied in KCM
        /// </summary>
        /// <param name="docId">Original Document identifier</param>
        /// <param name="newDocId">Copied Document identifier</param>
        /// <param name="newPages">List of copied pages identifier.</param>
        void ReportCopyDocument(string docId, string newDocId, IList<string> newPages);
        /// <summary>
        /// Notifies that two Documents have been merged in KCM
        /// </summary>
        /// <param name="idRemoved">Removed Document identifier</param>
        /// <param name="idRemaining">Remain Document identifier</param>
        /// <param name="movedPagesIds">List of moved pages identifier.</param>
        void ReportMergeDocument(string idRemoved, string idRemaining, IEnumerable<string> movedPagesIds);
        /// <summary>
        /// Notifies that two Folders have been merged in KCM
        /// </summary>
        /// <param name="movedDocuments">List of moved Documents</param>
        void ReportMergeFolders(IEnumerable<IDocument> movedDocuments);
        /// <summary>
        /// Notifies that Folder has been splitted in KCM
        /// </summary>
        /// <param name="movedDocuments">List of split Documents</param>
        void ReportSplitFolder(IEnumerable<IDocument> movedDocuments);
        /// <summary>
        /// Notifies that pages have been moved in KCM
        /// </summary>
        /// <param name="sourceDocId">Source Document identifier</param>
        /// <param name="movedPagesIds">List of moved pages identifier.</param>
        void ReportMovePages(string sourceDocId, IEnumerable<string> movedPagesIds);
        /// <summary>
        /// Notifies that pages have been copied in KCM
        /// </summary>
        /// <param name="origPagesIds">List of original pages identifier.</param>
        /// <param name="newPagesIds">List of new pages identifier.</param>
        /// <param name="targetDocId">Target Document identifier</param>
        void ReportCopyPages(IEnumerable<string> origPagesIds, IEnumerable<string> newPagesIds, string targetDocId);
        /// <summary>
        /// Notifies that a Document has been splitted in KCM
        /// </summary>
        /// <param name="originalId">Original Document identifier</param>
        /// <param name="newId">New Document identifier</param>
        /// <param name="movedPagesIds">List of moved pages identifier.</param>
        void ReportSplitDocument(string originalId, string newId, IEnumerable<string> movedPagesIds);
        /// <summary>
        /// Notifies that a Document has been reclassified in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="classificationUnconfident">True if confidence value is below to the expected value</param>
        void ReportUpdateDocumentType(string docId, bool classificationUnconfident);
        /// <summary>
        /// Notifies that the Suggested Class has been accepted in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        void ReportAcceptSuggestedClass(string docId);
        /// <summary>
        /// Notifies that a Problem has been overrode in a Document in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        void ReportOverrideDocumentProblem(string docId);
        /// <summary>
        /// Notifies that a Problem has been overrode in a Folder in KCM
        /// </summary>
        /// <param name="folderId">Folder identifier</param>
        void ReportOverrideFolderProblem(string folderId);
        /// <summary>
        /// Notifies that an overrode Problem has been restored in a Document in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        void ReportRestoreDocumentProblem(string docId);
        /// <summary>
        /// Notifies that an overrode Problem has been restored in a Folder in KCM
        /// </summary>
        /// <param name="folderId">Folder identifier</param>
        void ReportRestoreFolderProblem(string folderId);
        /// <summary>
        /// Notifies that pages have been added to a Document in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pagesIds">List of added pages identifier.</param>
        void ReportAddPages(string docId, IEnumerable<string> pagesIds);
        /// <summary>
        /// Notifies that pages have been deleted from a Document in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pagesIds">List of deleted pages identifier.</param>
        void ReportDeletePages(string docId, IEnumerable<string> pagesIds);
        /// <summary>
        /// Notifies that pages have been rotated from a Document in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pagesIds">List of rotated pages identifier.</param>
        void ReportRotatePages(string docId, IEnumerable<string> pagesIds);
        /// <summary>
        /// Notifies that a Document has been rejected in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="rejectionNote">Document rejection Note</param>
        void ReportRejectDocument(string docId, string rejectionNote);
        /// <summary>
        /// Notifies that a Document has been unrejected in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        void ReportUnrejectDocument(string docId);
        /// <summary>
        /// Notifies that a Folder has been moved in KCM
        /// </summary>
        /// <param name="movedDocuments">List of moved Folders</param>
        void ReportMoveFolder(IEnumerable<IDocument> movedDocuments);
        /// <summary>
        /// Notifies that a Page has been annotated in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageId">Page identifier</param>
        void ReportAnnotatePage(string docId, string pageId);
        /// <summary>
        /// Notifies hat a Page has been rejected in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageId">Page identifier</param>
        /// <param name="rejectionNote">Page rejection note</param>
        void ReportRejectPage(string docId, string pageId, string rejectionNote);
        /// <summary>
        /// Notifies that a Page has been unrejected in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageId">Page identifier</param>
        void ReportUnrejectPage(string docId, string pageId);
        /// <summary>
        /// Notifies that a Table Field's rows have been deleted in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="fieldName">Field name</param>
        /// <param name="rowIds">List of rows identifier.</param>
        void ReportDeleteRowsFromTableField(string docId, string fieldName, IEnumerable<int> rowIds);
        /// <summary>
        /// Reports a list of delayed operations that have been executed in KCM
        /// </summary>
        /// <param name="reports">List of delayed operations</param>
        void ReportDelayedOperations(IEnumerable<Action<IGaltarixReporting>> reports);
        /// <summary>
        /// Notifies that an Annotation has been deleted in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageId">Page identifier</param>
        void ReportDeleteAnnotation(string docId, string pageId);

        /// <summary>
        /// Notifies that pages have been moved out from a Document in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="movedPagesIds">List of moved pages identifier.</param>
        void ReportMoveDocumentOut(string docId, IEnumerable<string> movedPagesIds);
        /// <summary>
        /// Notifies that pages have been moved into a Document in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="movedPagesIds">List of moved pages identifier.</param>
        void ReportMoveDocumentIn(string docId, IEnumerable<string> movedPagesIds);
        /// <summary>
        /// Notifies that a Folder has been moved out in KCM
        /// </summary>
        /// <param name="movedDocuments">List of Folder's Document</param>
        void ReportMoveFolderOut(IEnumerable<IDocument> movedDocuments);
        /// <summary>
        /// Notifies that a Folder has been moved in in KCM
        /// </summary>
        /// <param name="movedDocuments">List of Folder's Document</param>
        void ReportMoveFolderIn(IEnumerable<IDocument> movedDocuments);

        /// <summary>
        /// Reports that a Document has been exported through an Export Connector.
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="exportConnectorId">Export Connector identifier</param>
        /// <param name="exportedId">Identifier in the external system of the exported document</param>
        void ReportExportDocument(string docId, string exportConnectorId, string exportedId);

        /// <summary>
        /// Notifies that a Page has been replaced in KCM
        /// </summary>
        /// <param name="docId">Document identifier</param>
        /// <param name="pageId">Page identifier</param>
        void ReportReplacePage(string docId, string pageId);
    }
}
