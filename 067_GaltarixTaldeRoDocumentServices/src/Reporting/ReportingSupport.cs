/*
 * Supplies the reporting batch session held in session data: reuse the cached one, else resume an
 * existing batch session, else open a new one. Derived classes implement opening and saving
 * through a data accessor.
 */
namespace Galtarix.TaldeRo.DocumentServices.Reporting
{
    using CEBPM.ThinClient.DocumentServices.Reporting;
    using CEBPM.ThinClient.DocumentServices.Session;
    using Context;
    using CEBPM.DataLayer.Api;

    internal abstract class ReportingSupport
    {
        public abstract IGaltarixReporting OpenReportingBatchSession(IDataAccessor accessor, IFolder root, IFolder folder = null,
                                                                  IDocument document = null);

        internal abstract void SaveReportingBatchSession(IDataAccessor accessor, IGaltarixReporting reporting, bool cacheTheSession = true,
                                                         object repositoryObject = null);

        /// <summary>
        /// Searches in a fixed order: cached session, resumed session, new session. For a new
        /// session a given folder takes precedence over the document. The root comes from the
        /// folder's RootFolder, or from the folder itself when it is a root folder.
        /// </summary>
        protected IGaltarixReporting OpenReportingBatchSessionImpl(SessionData sessionData, IFolder root, IFolder folder = null,
                                                                IDocument document = null)
        {
            if (sessionData.Reporting != null)
            {
                return sessionData.Reporting;
            }

            // The as cast stores null when nothing could be resumed, which sends control into the
            // open branch.
            sessionData.Reporting = TryToResumeReportingBatchSession(sessionData) as IGaltarixReporting;
            if (sessionData.Reporting == null)
            {
                IDocument dlDoc = null;
                IFolder dlFolder = null;
                if (folder != null)
                {
                    dlFolder = folder;
                    root = dlFolder.RootFolder ?? dlFolder as IRootFolder;
                }
                else if (document != null)
                {
                    dlDoc = document;
                    root = dlDoc.RootFolder;
                }

                sessionData.Reporting = Galtarix.CEBPM.ThinClient.DocumentServices.Reporting.GaltarixReporting.OpenBatchSession(sessionData, root, dlFolder, dlDoc, false, false);
            }

            // Session is reassigned on every path, so the reporting object always points at the
            // current session data.
            sessionData.Reporting.Session = sessionData;

            return sessionData.Reporting;
        }

        /// <summary>
        /// Always opens a new session and replaces any cached reporting in the session data without
        /// trying to resume.
        /// </summary>
        internal virtual IGaltarixReporting CreateReportingBatchSession(SessionData sessionData, IFolder root, bool completeProcessing = false)
        {
            sessionData.Reporting = Galtarix.CEBPM.ThinClient.DocumentServices.Reporting.GaltarixReporting.OpenBatchSession(sessionData, root,
                                                                                                                       null, null,
                                                                                                                       true,
                                                                                                                       completeProcessing);
            sessionData.Reporting.Session = sessionData;

            return sessionData.Reporting;
        }

        /// <summary>
        /// Returns null unless the session data exists and already holds a reporting batch session.
        /// </summary>
        private static Galtarix.CEBPM.ThinClient.DocumentServices.Reporting.GaltarixReporting TryToResumeReportingBatchSession(SessionData sessionData)
        {
            // only try to resume existing batch session
            if (sessionData != null && sessionData.ReportingBatchSession != null)
            {
                return Galtarix.CEBPM.ThinClient.DocumentServices.Reporting.GaltarixReporting.ResumeBatchSession(sessionData);
            }

            return null;
        }
    }
}
