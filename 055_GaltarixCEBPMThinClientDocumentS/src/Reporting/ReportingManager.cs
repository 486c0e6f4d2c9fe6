using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using System.Collections.Generic;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Reporting
{
    /// <summary>
    /// Opens, resumes, creates and saves reporting batch sessions, keeping the current session on
    /// the session data's Reporting property.
    /// </summary>
    internal class ReportingManager
    {
        internal IReportingDataLayerManager DataLayerManager
        {
            get;
            set;
        }

        internal SessionDataManager SessionDataManager
        {
            get;
            private set;
        }

        internal ReportingManager(IReportingDataLayerManager dlManager)
        {
            this.DataLayerManager = dlManager;
            // The session data manager is taken once from the data layer manager; replacing
            // DataLayerManager later does not update it.
            this.SessionDataManager = dlManager.SessionDataManager;
        }

        /// <summary>
        /// Opens a reporting session for the batch
        /// </summary>
        internal virtual IGaltarixReporting OpenReportingBatchSession(SessionData sessionData, IFolder root = null, IFolder folder = null, IDocument document = null)
        {
            // A session already attached to the session data is reused as is, and none of the
            // folder or document arguments are looked at.
            if (sessionData.Reporting != null)
            {
                return sessionData.Reporting;                
            }

            // Resuming comes before opening, so a batch that already has stored session metadata
            // is not opened a second time.
            sessionData.Reporting = TryToResumeReportingBatchSession(sessionData);

            if (sessionData.Reporting == null)
            {
                var doc = default(IDocument);
                var fol = default(IFolder);

                // Precedence is folder, then document, then an explicit root; the data layer
                // lookup is used only when all three are null.
                if (folder != null)
                {
                    fol = folder;
                    // A folder with no root folder is treated as the root itself when it
                    // implements IRootFolder; otherwise root stays null.
                    root = fol.RootFolder ?? fol as IRootFolder;
                }
                else if (document != null)
                {
                    doc = document;
                    root = doc.RootFolder;
                }
                else if (root == null)
                {
                    object batch;
                    root = this.DataLayerManager.GetRootFolder((InternalSessionData)sessionData, out batch);
                    // The batch object is either a folder or a document; when it is neither, both
                    // stay null and only the root is passed on.
                    fol = batch as IFolder;
                    if (fol == null)
                    {
                        doc = batch as IDocument;
                    }
                }

                sessionData.Reporting = GaltarixReporting.OpenBatchSession(sessionData, root, fol, doc);
            }

            return sessionData.Reporting;
        }

        /// <summary>
        /// Create a reporting batch
        /// </summary>
        /// <param name="sessionData">Session data of the batch</param>
        /// <param name="root">Root folder of the batch to create</param>
        /// <param name="completeProcessing">Whether processing of the batch is completed</param>
        /// <returns>The created Reporting session</returns>
        internal virtual IGaltarixReporting CreateReportingBatchSession(SessionData sessionData, IFolder root, bool completeProcessing = false)
        {
            // Always opens a new batch and replaces any session already attached to the session
            // data.
            sessionData.Reporting = GaltarixReporting.OpenBatchSession(sessionData, root, createNew: true, completeProcessing: completeProcessing);
            return sessionData.Reporting;
        }

        /// <summary>
        /// Resumes an existing Reporting batch session based on the session data. It returns null if the session is invalid or the necessary session metadata
        /// is missing
        /// </summary>
        /// <param name="sessionData">Session data containing relevant metadata</param>
        /// <returns>A valid Reporting session for this batch or null if there is an issue</returns>
        private static GaltarixReporting TryToResumeReportingBatchSession(SessionData sessionData)
        {
            // Returns null when there is no stored batch session metadata, which leads the caller
            // to open a new session.
            if (sessionData != null && sessionData.ReportingBatchSession != null)
            {
                return GaltarixReporting.ResumeBatchSession(sessionData);
            }

            return null;
        }

        /// <summary>
        /// Save the current Reporting session information to the session data, including closing the session
        /// </summary>
        /// <param name="sessionData">Session data to be updated</param>
        /// <param name="reporting">The Reporting session</param>
        /// <param name="cacheTheSession">Whether or not to cache the session.  This should not be needed except for when
        /// we need to export an XML before finishing a batch, this would be false so that it isn't re-cached since it will
        /// be removed entirely at the end of the session.</param>
        /// <param name="repositoryObject">A repository object that is being saved, or was saved along with the batch save if available</param>
        internal virtual void SaveReportingBatchSession(InternalSessionData sessionData, IGaltarixReporting reporting, bool cacheTheSession = true, object repositoryObject = null, List<IDocument> documents = null)
        {
            // In an atomic operation the session is closed and marked Uploaded instead of being
            // stored, and the cached reference is cleared.
            if (this.SessionDataManager.IsAtomicOperation(sessionData.BatchId))
            {
                // The caller's list, when given, is added to in place.
                documents = documents ?? new List<IDocument>();

                if (repositoryObject != null)
                {                                        
                    var doc = repositoryObject as IDocument;

                    if (doc != null)
                    {
                        documents.Add(doc);
                    }
                    else
                    {
                        // When the object is not a document it is treated as a folder and its
                        // documents are collected; the false flag is passed through unchanged.
                        Utils.GetFolderDocuments(repositoryObject as IFolder, documents, false);
                    }
                }                

                // Activity statistics are prepared before the close, so the close reports data
                // that is up to date.
                ActivityStatisticsManager.PrepareToReport(this.DataLayerManager, sessionData, documents, true);
                reporting.CloseBatchSession(sessionData, Galtarix.Reporting.Integration.BatchState.Uploaded, documents);
                sessionData.Reporting = null;
                return;
            }

            // When the store option is UseSessionDataManager, neither the reporting reference nor
            // the session data is stored here.
            if (this.SessionDataManager.SessionStoreOption != SessionStoreOption.UseSessionDataManager)
            {
                sessionData.Reporting = reporting;
                if (cacheTheSession)
                {
                    this.SessionDataManager.PutSessionData(sessionData);
                }
            }            
        }        
    }
}
