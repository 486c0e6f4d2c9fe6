/*
 * Reporting support outside batch sessions. Opening builds a new SessionData from the accessor's
 * ContextInfo and attaches it to the reporting object. Saving collects the documents of the
 * repository object: the document itself, or a folder's documents. It prepares activity
 * statistics, closes the batch session as Completed with those documents, and then detaches the
 * reporting object from the session.
 */
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.Reporting.Integration;
using Galtarix.TaldeRo.DocumentServices.Context;
using IDocument = Galtarix.CEBPM.DataLayer.Api.IDocument;

namespace Galtarix.TaldeRo.DocumentServices.Reporting
{
    internal class DataLayerContextReportingSupport : ReportingSupport
    {
        public override IGaltarixReporting OpenReportingBatchSession(IDataAccessor accessor, IFolder root, IFolder folder = null, IDocument document = null)
        {
            // Each call gets a new SessionData, rather than reusing a cached session.
            var session = new SessionData(accessor.ContextInfo);
            var reporting = OpenReportingBatchSessionImpl(session, root, folder, document);
            reporting.Session = session;
            return reporting;
        }

        internal override void SaveReportingBatchSession(IDataAccessor accessor, IGaltarixReporting reporting, bool cacheTheSession = true, object repositoryObject = null)
        {
            var docs = new List<IDocument>();
            // With no repository object the list stays empty, and the session is still prepared
            // and closed with no documents.
            if (repositoryObject != null)
            {
                var doc = repositoryObject as IDocument;
                if (doc != null)
                    docs.Add(doc);
                else
                {
                    var folder = repositoryObject as IFolder;
                    Utils.GetFolderDocuments(folder, docs, false);
                }
            }
            ActivityStatisticsManager.PrepareToReport(accessor, reporting.Session, docs, true);
            reporting.CloseBatchSession(reporting.Session, BatchState.Completed, docs);
            // Clears the link so that the closed session no longer refers to the reporting object.
            reporting.Session.Reporting = null;
        }
    }
}
