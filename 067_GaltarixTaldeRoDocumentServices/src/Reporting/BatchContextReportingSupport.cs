/*
 * Reporting support for batch sessions. Opening reuses the session held by the BatchDataAccessor.
 * Saving does nothing when the store option is SingleWeb. Otherwise it links the reporting object
 * to its session and, when cacheTheSession is true, puts the session back into the memory cache
 * only.
 */
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Context;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;

namespace Galtarix.TaldeRo.DocumentServices.Reporting
{
    internal class BatchContextReportingSupport : ReportingSupport
    {
        /// <summary>
        /// Must be set before SaveReportingBatchSession runs, because that method reads its
        /// SessionStoreOption.
        /// </summary>
        public SessionDataManager SessionManager { get; set; }

        public override IGaltarixReporting OpenReportingBatchSession(IDataAccessor accessor, CEBPM.DataLayer.Api.IFolder root,
                                                                  CEBPM.DataLayer.Api.IFolder folder = null, CEBPM.DataLayer.Api.IDocument document = null)
        {
            // Any accessor other than a BatchDataAccessor makes this cast throw
            // InvalidCastException.
            var dataAccessor = (BatchDataAccessor) accessor;
            return OpenReportingBatchSessionImpl(dataAccessor.Session, root, folder, document);
        }

        internal override void SaveReportingBatchSession(IDataAccessor accessor, IGaltarixReporting reporting, bool cacheTheSession = true, object repositoryObject = null)
        {
            if (SessionManager.SessionStoreOption != SessionStoreOption.SingleWeb)
            {
                reporting.Session.Reporting = reporting;
                if (cacheTheSession)
                {
                    SessionManager.PutSessionData((InternalSessionData)reporting.Session, commitOnlyToMemoryCache: true);
                }
            }
        }
    }
}
