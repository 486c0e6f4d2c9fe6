/*
 * Builds fluent scopes that load a document, folder or page from a session through the data layer,
 * run a caller action on it, then save and clean up. Accessor takes the data-layer, session and
 * reporting managers from a DocumentServices instance, and each Access method returns a scope
 * bound to it. The caller chains modifiers and one Process action, then calls Run. Run fetches the
 * object, opens a reporting batch session when requested, runs the action, and saves the session
 * unless the access is read-only or custom saving was requested. In its finally block it closes
 * reporting, calls Cleanup and disposes the scope logger; failures are logged and rethrown,
 * wrapped when WrapExceptionsTo was called.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices.DataAccess
{
    using System;
    using System.Linq;

    using Helpers;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using Manager;
    using Reporting;
    using Session;

    // Summary:
    //     Do operations over a specified session
    internal class Accessor
    {

        /// <summary>
        /// The three managers are read once from DocumentServices in the constructor, and scopes
        /// reach them only through their Accessor reference.
        /// </summary>
        private DataLayerManager DataLayerManager
        {
            get;
            set;
        }

        private SessionDataManager SessionDataManager
        {
            get;
            set;
        }

        private ReportingManager ReportingManager
        {
            get;
            set;
        }

        public Accessor(DocumentServices ds)
        {
            this.DataLayerManager = ds.DataLayerManager;
            this.SessionDataManager = ds.SessionDataManager;
            this.ReportingManager = ds.ReportingManager;
        }

        // Summary:
        //     Lock and access the requested page
        public PageScope AccessPage(InternalSessionData session, string docId, string pageId)
        {
            // Only builds the scope and fills its ids. Nothing is loaded, locked or validated
            // until Run is called on the returned scope.
            return new PageScope(this)
                {
                    DocId = docId,
                    PageId = pageId,
                    SessionData = session
                };
        }

        // Summary:
        //     Lock and access the requested document
        public DocumentScope AccessDocument(InternalSessionData session, string docId)
        {
            // Same as AccessPage: it returns an unrun scope, and loading happens in
            // DocumentScope.Run.
            return new DocumentScope(this)
                {
                    DocId = docId,
                    SessionData = session
                };
        }

        // Summary:
        //     Lock and access the requested folder
        public FolderScope AccessFolder(InternalSessionData session, string folderId)
        {
            // Same pattern: it returns an unrun scope, and the folder is loaded and locked in
            // FolderScope.Run.
            return new FolderScope(this)
                {
                    FolderId = folderId,
                    SessionData = session
                };
        }

        /// <summary>
        /// The self-referencing type parameter lets every shared modifier return the concrete
        /// scope, so a chain such as AccessDocument(...).AsReadOnly().ProcessDocument(...) keeps
        /// DocumentScope methods available.
        /// </summary>
        internal abstract class AccessScopeBase<T> where T : AccessScopeBase<T>
        {


            protected readonly Accessor Accessor;


            /// <summary>
            /// Must be set before Run, because Run reads its BatchId for Cleanup and sets or clears
            /// its IsTransient flag.
            /// </summary>
            public InternalSessionData SessionData { get; set; }


            /// <summary>
            /// The remaining settings default to null or false until a modifier sets them, so a
            /// bare scope saves with all commit flags false, does no reporting, timing or wrapping,
            /// and does no custom saving.
            /// </summary>
            protected SaveSessionOptions SaveSessionOption { get; set; }
            protected ExceptionWrappingOptions ExceptionWrapOptions { get; set; }
            protected Logging.ScopeLog ScopeLogger { get; set; }
            protected string TimeMeasure { get; set; }
            protected bool PreserveLock { get; set; }
            protected bool DoReporting { get; set; }
            protected bool CustomSaveSession { get; set; }


            protected AccessScopeBase(Accessor accessor)
            {
                // SaveSessionOption is created here so that AsReadOnly and Run can read or write
                // it without a null check.
                this.SaveSessionOption = new SaveSessionOptions();
                this.Accessor = accessor;
            }



            /// <summary>
            /// The scope takes over the logger: Run disposes it in finally, whether the action
            /// succeeds or throws.
            /// </summary>
            public T WithScopeLogging(Logging.ScopeLog scopeLog)
            {
                this.ScopeLogger = scopeLog;
                return (T)this;
            }



            /// <summary>
            /// Run then skips its own SaveSession call, so the caller's action must save if changes
            /// should persist. A DocumentScope post-save action still runs.
            /// </summary>
            public T WithCustomSessionSaving()
            {
                this.CustomSaveSession = true;
                return (T)this;
            }



            /// <summary>
            /// Read-only access loads the document read-only or the folder with
            /// FolderLockType.None, and Run never calls SaveSession.
            /// </summary>
            public T AsReadOnly()
            {
                this.SaveSessionOption.IsReadOnlyAccess = true;
                return (T)this;
            }


            /// <summary>
            /// Overwrites all four commit flags but leaves IsReadOnlyAccess unchanged. Calling it
            /// with no arguments therefore resets the four flags to false without undoing
            /// AsReadOnly.
            /// </summary>
            public T WithSaveSessionOptions(bool commitToRepository = false,
                bool isSessionDataUpdated = false, bool commitOnlyToMemoryCache = false,
                bool preserveDataLayerLock = false)
            {
                this.SaveSessionOption.CommitToRepository = commitToRepository;
                this.SaveSessionOption.IsSessionDataUpdated = isSessionDataUpdated;
                this.SaveSessionOption.CommitOnlyToMemoryCache = commitOnlyToMemoryCache;
                this.SaveSessionOption.PreserveDataLayerLock = preserveDataLayerLock;
                return (T)this;
            }


            /// <summary>
            /// The text becomes an UnderTimeMeasure format and must contain {0}. For example, "Load
            /// took {0} ms" is logged as "Load took 42 ms". A text without {0} throws only when Run
            /// starts.
            /// </summary>
            public T WithTimeMeasure(string msg)
            {
                this.TimeMeasure = msg;
                return (T)this;
            }



            /// <summary>
            /// Must be called before any Process overload that takes IGaltarixReporting, because
            /// those overloads throw when DoReporting is still false.
            /// </summary>
            public T WithReporting()
            {
                this.DoReporting = true;
                return (T)this;
            }


            /// <summary>
            /// Without this call, Run rethrows the original exception after logging it. With it,
            /// Run throws a DocumentServicesException that carries this code, this message and the
            /// original exception as the inner exception.
            /// </summary>
            public T WrapExceptionsTo(DSErrorCode errorCode, string message = "")
            {
                this.ExceptionWrapOptions = new ExceptionWrappingOptions
                        {
                            ErrorCode = errorCode,
                            Message = message
                        };
                return (T)this;
            }

            protected UnderTimeMeasure GeTimeMeasure()
            {
                // Returns null for a blank measure text. A using statement on null does nothing,
                // so untimed runs need no separate code path.
                return string.IsNullOrWhiteSpace(this.TimeMeasure) ? null : new UnderTimeMeasure(this.TimeMeasure);
            }

            /// <summary>
            /// The four commit flags are passed unchanged as the same-named SaveSession arguments.
            /// IsReadOnlyAccess decides whether SaveSession is called at all and how the object is
            /// loaded.
            /// </summary>
            protected class SaveSessionOptions
            {
                public bool IsReadOnlyAccess { get; set; }
                public bool IsSessionDataUpdated { get; set; }
                public bool CommitOnlyToMemoryCache { get; set; }
                public bool PreserveDataLayerLock { get; set; }
                public bool CommitToRepository { get; set; }
            }

            protected class ExceptionWrappingOptions
            {
                public DSErrorCode ErrorCode { get; set; }
                public string Message { get; set; }
            }
        }

        /// <summary>
        /// Runs one action on a session document within the owning folder that GetSessionDocument
        /// returns. Unlike the folder and page scopes, it also supports an action that runs after
        /// the save.
        /// </summary>
        internal class DocumentScope : AccessScopeBase<DocumentScope>
        {

            /// <summary>
            /// Run invokes this without a null check, so one ProcessDocument call is required
            /// before Run.
            /// </summary>
            protected Action<IFolder, IDocument, IGaltarixReporting> DocumentAction;
            protected Action<IDocument, IGaltarixReporting> PostSaveAction;
            internal string DocId { get; set; }


            public DocumentScope(Accessor accessor) : base(accessor)
            {
            }

            /// <summary>
            /// Both overloads store an adapter of the full signature. The reporting argument passed
            /// in is null unless WithReporting was used.
            /// </summary>
            public DocumentScope OnPostSaveSession(Action<IDocument> postSaveAction)
            {
                this.PostSaveAction = (d, r) => postSaveAction(d);
                return this;
            }


            public DocumentScope OnPostSaveSession(Action<IDocument, IGaltarixReporting> postSaveAction)
            {
                this.PostSaveAction = postSaveAction;
                return this;
            }


            /// <summary>
            /// This overload and the next two overwrite any earlier action without a check. Only
            /// the reporting-aware overload rejects a second assignment and requires WithReporting.
            /// </summary>
            public DocumentScope ProcessDocument(Action<IDocument> action)
            {
                this.DocumentAction = (f, d, r) => action(d);
                return this;
            }


            public DocumentScope ProcessDocument(Action<IFolder, IDocument> action)
            {
                this.DocumentAction = (f, d, r) => action(f, d);
                return this;
            }


            public DocumentScope ProcessDocument(Action<IDocument, IGaltarixReporting> action)
            {
                this.DocumentAction = (f, d, r) => action(d, r);
                return this;
            }

            /// <summary>
            /// This check catches only a second assignment made through this overload after any
            /// overload. Calling a simpler overload afterwards still replaces the action.
            /// </summary>
            public DocumentScope ProcessDocument(Action<IFolder, IDocument, IGaltarixReporting> action)
            {
                if (this.DocumentAction != null)
                {
                    throw new InvalidOperationException("Document processing is already assigned");
                }

                if (!this.DoReporting)
                {
                    throw new InvalidOperationException("you must add .WithReporting() modifier");
                }

                this.DocumentAction = action;

                return this;
            }

            /// <summary>
            /// The order is: load, open reporting, act, save, post-save. Reporting close, Cleanup
            /// and logger disposal run in finally.
            /// </summary>
            public void Run()
            {
                using (this.GeTimeMeasure())
                {
                    // The session is marked transient for the whole run and cleared again in
                    // finally.
                    this.SessionData.IsTransient = true;

                    var so = this.SaveSessionOption;

                    IFolder batchFolder;
                    // The read-only flag is passed to the data layer, and the out parameter yields
                    // the folder that SaveSession and the action receive.
                    IDocument document = this.Accessor.DataLayerManager.GetSessionDocument(this.SessionData,
                        this.DocId, out batchFolder, isReadOnly: so.IsReadOnlyAccess);

                    // The reporting batch session is opened against the document's root folder and
                    // later saved against the document itself.
                    var galtarixReporting = this.DoReporting
                        ? this.Accessor.ReportingManager.OpenReportingBatchSession(this.SessionData, document.RootFolder)
                        : null;

                    try
                    {
                        this.DocumentAction(batchFolder, document, galtarixReporting);

                        // Saving happens only after the action returns normally. An exception from
                        // the action skips both the save and the post-save action.
                        if (!so.IsReadOnlyAccess && !this.CustomSaveSession)
                        {
                            this.Accessor.DataLayerManager.SaveSession(this.SessionData, batchFolder, dlDoc: document,
                                commitToRepository: so.CommitToRepository,
                                isSessionDataUpdated: so.IsSessionDataUpdated,
                                commitOnlyToMemoryCache: so.CommitOnlyToMemoryCache,
                                preserveDataLayerLock: so.PreserveDataLayerLock);
                        }

                        // The post-save action runs after SaveSession, or right after the action
                        // when saving was skipped because the access is read-only or custom.
                        if (this.PostSaveAction != null)
                        {
                            this.PostSaveAction(document, galtarixReporting);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure is logged here first. For example, with
                        // WrapExceptionsTo(code, "m"), an IOException from the action is logged
                        // and then rethrown as a DocumentServicesException(code, "m",
                        // IOException).
                        LogTool.LogExceptionError(ex);
                        if (this.ExceptionWrapOptions != null)
                        {
                            throw new DocumentServicesException(this.ExceptionWrapOptions.ErrorCode,
                                this.ExceptionWrapOptions.Message, ex);
                        }
                        // A bare throw keeps the original stack trace.
                        throw;
                    }
                    finally
                    {
                        this.SessionData.IsTransient = false;

                        if (galtarixReporting != null)
                        {
                            // Reporting is saved even when the action failed, so partial reporting
                            // data is still persisted.
                            this.Accessor.ReportingManager.SaveReportingBatchSession(this.SessionData, galtarixReporting,
                                repositoryObject: document);
                        }

                        // Cleanup always runs for the batch and the loaded document, on success
                        // and on failure alike.
                        this.Accessor.DataLayerManager.Cleanup(this.SessionData.BatchId, dlDoc: document);

                        if (this.ScopeLogger != null)
                        {
                            this.ScopeLogger.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs one action on a session folder. The action receives the batch folder and the
        /// requested folder, and the folder is locked according to LockType.
        /// </summary>
        internal class FolderScope : AccessScopeBase<FolderScope>
        {

            protected Action<IFolder, IFolder, IGaltarixReporting> FolderAction;
            internal string FolderId { get; set; }
            /// <summary>
            /// The default is a write lock; WithLocking changes it, and read-only access replaces
            /// it with FolderLockType.None in Run.
            /// </summary>
            protected FolderLockType LockType = FolderLockType.Write;

            public FolderScope(Accessor accessor) : base(accessor)
            {
            }

            public FolderScope WithLocking(FolderLockType lockType)
            {
                this.LockType = lockType;
                return this;
            }

            /// <summary>
            /// As in DocumentScope, the simpler overloads replace the action without checks, and
            /// only the full reporting-aware overload validates.
            /// </summary>
            public FolderScope ProcessFolder(Action<IFolder> action)
            {
                this.FolderAction = (bf, f, r) => action(f);
                return this;
            }

            public FolderScope ProcessFolder(Action<IFolder, IFolder> action)
            {
                this.FolderAction = (bf, f, r) => action(bf, f);
                return this;
            }

            public FolderScope ProcessFolder(Action<IFolder, IGaltarixReporting> action)
            {
                this.FolderAction = (bf, f, r) => action(f, r);
                return this;
            }

            public FolderScope ProcessFolder(Action<IFolder, IFolder, IGaltarixReporting> action)
            {
                if (this.FolderAction != null)
                {
                    throw new InvalidOperationException("Folder processing is already assigned");
                }
                if (!this.DoReporting)
                {
                    throw new InvalidOperationException("you must add .WithReporting() modifier");
                }
                this.FolderAction = action;
                return this;
            }

            public void Run()
            {
                using (this.GeTimeMeasure())
                {
                    var so = this.SaveSessionOption;
                    // For example, AsReadOnly().WithLocking(Write) still loads with
                    // FolderLockType.None, because read-only access takes precedence over the
                    // chosen lock.
                    var lockTye = so.IsReadOnlyAccess ? FolderLockType.None : this.LockType;

                    IFolder batchFolder;
                    // The folder is loaded with the NoDocs load option, and the batch folder comes
                    // back through the out parameter.
                    var folder = this.Accessor.DataLayerManager.GetSessionFolder(this.SessionData, this.FolderId,
                        out batchFolder, lockTye, ThinClient.DocumentServices.FolderLoadOptions.NoDocs);

                    // Reporting attaches to the folder's root folder, or to the folder itself when
                    // RootFolder is null.
                    var galtarixReporting = this.DoReporting
                        ? this.Accessor.ReportingManager.OpenReportingBatchSession(this.SessionData,
                            folder.RootFolder ?? folder)
                        : null;
                    try
                    {
                        this.FolderAction(batchFolder, folder, galtarixReporting);

                        // Unlike the document and page scopes, SaveSession is called without a
                        // document, only with the batch folder.
                        if (!so.IsReadOnlyAccess && !this.CustomSaveSession)
                        {
                            this.Accessor.DataLayerManager.SaveSession(this.SessionData, batchFolder,
                                commitToRepository: so.CommitToRepository,
                                isSessionDataUpdated: so.IsSessionDataUpdated,
                                commitOnlyToMemoryCache: so.CommitOnlyToMemoryCache,
                                preserveDataLayerLock: so.PreserveDataLayerLock);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogTool.LogExceptionError(ex);
                        if (this.ExceptionWrapOptions != null)
                        {
                            throw new DocumentServicesException(this.ExceptionWrapOptions.ErrorCode,
                                this.ExceptionWrapOptions.Message, ex);
                        }
                        throw;
                    }
                    finally
                    {
                        this.SessionData.IsTransient = false;

                        if (galtarixReporting != null)
                        {
                            this.Accessor.ReportingManager.SaveReportingBatchSession(this.SessionData,
                                galtarixReporting,
                                repositoryObject: folder);
                        }
                        // Cleanup receives the batch folder, or the requested folder when no batch
                        // folder was returned.
                        this.Accessor.DataLayerManager.Cleanup(this.SessionData.BatchId, batchFolder ?? folder);

                        if (this.ScopeLogger != null)
                        {
                            this.ScopeLogger.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads a whole session document and runs one action on a single page of it, found by id.
        /// </summary>
        internal class PageScope : AccessScopeBase<PageScope>
        {

            /// <summary>
            /// This field is internal, unlike the other scopes' actions, and Run calls it without a
            /// null check, so ProcessPage must be called first.
            /// </summary>
            internal Action<IPage, IGaltarixReporting> PageAction;
            internal string DocId { get; set; }
            internal string PageId { get; set; }

            public PageScope(Accessor accessor) : base(accessor)
            {
            }

            /// <summary>
            /// Replaces any earlier action without checks. Only the reporting-aware overload
            /// rejects a reassignment and requires WithReporting.
            /// </summary>
            public PageScope ProcessPage(Action<IPage> action)
            {
                this.PageAction = (p, r) => action(p);
                return this;
            }

            public PageScope ProcessPage(Action<IPage, IGaltarixReporting> action)
            {
                if (this.PageAction != null)
                {
                    throw new InvalidOperationException("Page processing is already assigned");
                }

                if (!this.DoReporting)
                {
                    throw new InvalidOperationException("you must add .WithReporting() modifier");
                }

                this.PageAction = action;
                return this;
            }


            public void Run()
            {
                using (this.GeTimeMeasure())
                {
                    IFolder batchFolder;
                    // The whole document is loaded, because the page is looked up in its Pages
                    // collection.
                    IDocument document = this.Accessor.DataLayerManager.GetSessionDocument(this.SessionData,
                        this.DocId, out batchFolder, isReadOnly: this.SaveSessionOption.IsReadOnlyAccess);

                    var galtarixReporting = this.DoReporting
                        ? this.Accessor.ReportingManager.OpenReportingBatchSession(this.SessionData, document.RootFolder)
                        : null;

                    try
                    {
                        // Takes the first page whose id matches, ignoring case. For example,
                        // PageId "P1" matches a page with id "p1".
                        IPage page =
                            document.Pages.FirstOrDefault(
                                p => string.Equals(p.Id, this.PageId, StringComparison.OrdinalIgnoreCase));

                        // Because this throw happens inside the try, the catch below logs the
                        // error a second time. When WrapExceptionsTo was used,
                        // RequiredPageNotFound is replaced by the wrapping code, with the original
                        // as the inner exception.
                        if (page == null)
                        {
                            LogTool.LogError("Couldn't find page for doc Id = '{0}' and page id = '{1}'", this.DocId, this.PageId);
                            throw new DocumentServicesException(DSErrorCode.RequiredPageNotFound);
                        }

                        this.PageAction(page, galtarixReporting);

                        var so = this.SaveSessionOption;

                        // The save conditions are the same as in DocumentScope, but no post-save
                        // action exists for pages.
                        if (!so.IsReadOnlyAccess && !this.CustomSaveSession)
                        {
                            this.Accessor.DataLayerManager.SaveSession(this.SessionData, batchFolder, dlDoc: document,
                                commitToRepository: so.CommitToRepository,
                                isSessionDataUpdated: so.IsSessionDataUpdated,
                                commitOnlyToMemoryCache: so.CommitOnlyToMemoryCache,
                                preserveDataLayerLock: so.PreserveDataLayerLock);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogTool.LogExceptionError(ex);
                        if (this.ExceptionWrapOptions != null)
                        {
                            throw new DocumentServicesException(this.ExceptionWrapOptions.ErrorCode,
                                this.ExceptionWrapOptions.Message, ex);
                        }
                        throw;
                    }
                    finally
                    {
                        this.SessionData.IsTransient = false;

                        if (galtarixReporting != null)
                        {
                            this.Accessor.ReportingManager.SaveReportingBatchSession(this.SessionData, galtarixReporting,
                                repositoryObject: document);
                        }

                        // Cleanup runs for the loaded document even when the page was not found.
                        this.Accessor.DataLayerManager.Cleanup(this.SessionData.BatchId, dlDoc: document);

                        if (this.ScopeLogger != null)
                        {
                            this.ScopeLogger.Dispose();
                        }
                    }
                }
            }
        }
    }
}
