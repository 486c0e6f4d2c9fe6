/*
 * Fluent builders that wrap one load, act and save cycle on a single document or folder, all going
 * through an IDataAccessor. An extension method at the bottom creates a scope and can preset the
 * error code and scope logging. Modifiers then set flags, a Process call stores the action, and
 * Run carries it out. Run validates, loads (locking unless read-only), checks the object was
 * found, optionally opens a reporting batch, runs the action, saves unless read-only or custom
 * save, runs any post-save action, and then saves the reporting batch. On failure it logs, unlocks
 * repository-loaded objects, passes the error to ExceptionHandler and rethrows. Order matters:
 * WithReporting and RequiresDocInformationOnly or RequiresFolderInformationOnly must come before
 * the Process calls that check them, and an id can be assigned only once.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.TaldeRo.DocumentServices.Context;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;
using Galtarix.TaldeRo.DocumentServices.Reporting;
using FolderLoadOptions = Galtarix.TaldeRo.DocumentServices.Context.FolderLoadOptions;
using DocumentLoadOptions = Galtarix.TaldeRo.DocumentServices.Context.DocumentLoadOptions;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    /// <summary>
    /// Holds the four concrete scope builders, their shared generic bases, and the extension
    /// methods that create a configured scope from an accessor.
    /// </summary>
    internal static class ApiBuilder
    {
        /// <summary>
        /// The self-referencing parameter T lets every modifier return (T)this. A chain such as
        /// .AsReadOnly().ProcessDocument(...) therefore keeps the concrete scope type and its
        /// subclass-only methods.
        /// </summary>
        internal abstract class AccessScopeBase<T>
            where T : AccessScopeBase<T>
        {
            /// <summary>
            /// Fixed at construction. Every load, save, reporting call and repository unlock in Run
            /// goes through it, and its runtime type (BatchDataAccessor or DataLayerAccessor)
            /// changes the transient-session and unlock behaviour.
            /// </summary>
            protected readonly IDataAccessor Accessor;
            /// <summary>
            /// Runs before anything is loaded. Null means no validation step.
            /// </summary>
            protected Action<Checker> ValidationAction { get; set; }
            /// <summary>
            /// Stays null until WithErrorLocalization is called. While null, validation and
            /// failures fall back to DSErrorCode.DocServicesAPIException with no UI message.
            /// </summary>
            protected ErrorHandlingOptions ErrorHandling { get; set; }
            /// <summary>
            /// Passed unchanged to SaveDocument or SaveFolder after the action. WithPreserveLock
            /// and WithBatchSaveOptions edit this instance.
            /// </summary>
            protected SaveOptions ObjectSaveOptions { get; set; }
            protected bool IsReadOnlyAccess { get; set; }
            protected ScopeLog ScopeLogger { get; set; }
            protected bool PreserveLock { get; set; }
            /// <summary>
            /// Gates the reporting batch, the transient session flag, and the reporting-aware
            /// Process and post-save overloads, which throw unless this is already set.
            /// </summary>
            protected bool DoReporting { get; set; }
            /// <summary>
            /// When set, Run skips its own save even for writable scopes, so the action itself is
            /// expected to persist what it changes.
            /// </summary>
            protected bool CustomSaveAction { get; set; }

            protected class ErrorHandlingOptions
            {
                public DSErrorCode ErrorCode { get; set; }
                public string UIMessage { get; set; }
                public object[] MessageArgs { get; set; }
            }

            protected AccessScopeBase(IDataAccessor accessor)
            {
                // Default save: batch options with ToCacheOnly true and every other batch flag at
                // its default.
                ObjectSaveOptions = new SaveOptions(false, new BatchSaveOptions {ToCacheOnly = true});
                Accessor = accessor;
            }

            public T WithCustomSave()
            {
                // Only the automatic save is skipped. The load lock and the post-save action still
                // apply.
                CustomSaveAction = true;
                return (T) this;
            }

            public T WithErrorLocalization(string UIMessage, object[] msgArgs = null)
            {
                // Routes to the coded overload with the generic API code. Because that overload
                // keeps an existing ErrorHandling, a code set earlier by a Define factory survives
                // this call.
                return WithErrorLocalization(DSErrorCode.DocServicesAPIException, UIMessage, msgArgs);
            }

            public T WithErrorLocalization(DSErrorCode errorCode, string UIMessage, object[] msgArgs = null)
            {
                // The error code is taken only when ErrorHandling is first created. Example:
                // DefineDocumentActionOperation(code X) and then WithErrorLocalization(code Y,
                // "msg") leaves X as the code and only updates the message and args.
                if (ErrorHandling == null) ErrorHandling = new ErrorHandlingOptions {ErrorCode = errorCode};
                ErrorHandling.UIMessage = UIMessage;
                ErrorHandling.MessageArgs = msgArgs;

                return (T) this;
            }

            public T WithValidation(Action<Checker> action)
            {
                // Replaces any earlier validation action rather than adding to it.
                ValidationAction = action;
                return (T) this;
            }

            public T WithScopeLogging(ScopeLog scopeLog)
            {
                // Run wraps its whole body in a using on this logger, so it is disposed when Run
                // ends. A second call replaces the first logger.
                ScopeLogger = scopeLog;
                return (T) this;
            }

            public T WithPreserveLock(bool preserve = true)
            {
                // Writes straight into the shared save options, so it combines with
                // WithBatchSaveOptions in either order.
                ObjectSaveOptions.PreserveLock = preserve;
                return (T) this;
            }

            public T WithBatchSaveOptions(
                bool toCacheOnly = true,
                bool toMemoryOnly = false,
                bool includeAllDocs = false,
                string removeFolderFromTempCacheDocId = null)
            {
                // Replaces the whole batch option object, so any argument left out returns to its
                // default here. For example, WithBatchSaveOptions(includeAllDocs: true) still
                // leaves ToCacheOnly true and ToMemoryOnly false.
                ObjectSaveOptions.BatchSaveOptions = new BatchSaveOptions
                {
                    ToCacheOnly = toCacheOnly, ToMemoryOnly = toMemoryOnly,
                    IncludeAllDocs = includeAllDocs,
                    RemoveFolderFromTempCacheDocId = removeFolderFromTempCacheDocId
                };

                return (T) this;
            }

            /// <summary>
            /// Virtual so the document and folder scopes can also drop the load lock. On its own it
            /// only suppresses the automatic save.
            /// </summary>
            public virtual T AsReadOnly()
            {
                IsReadOnlyAccess = true;
                return (T) this;
            }

            public T WithReporting()
            {
                DoReporting = true;
                return (T) this;
            }

            /// <summary>
            /// Affects only a BatchDataAccessor; any other accessor is left alone. Run calls this
            /// with true before loading and with false in its finally block. The session becomes
            /// transient only when reporting is on, so with DoReporting false the flag is written
            /// false both times.
            /// </summary>
            protected void EnableSessionAsTransientIfNeeded(bool enable)
            {
                var batchDataAccessor = Accessor as BatchDataAccessor;

                if (batchDataAccessor != null)
                {
                    batchDataAccessor.Session.IsTransient = enable && DoReporting;
                }
            }
        }

        /// <summary>
        /// TReturn is what Run returns. TImpl is the concrete scope, so its modifiers keep chaining
        /// on the subclass.
        /// </summary>
        internal class DocumentScopeBase<TImpl, TReturn> : AccessScopeBase<TImpl>
            where TImpl : DocumentScopeBase<TImpl, TReturn>
        {
            /// <summary>
            /// Receives the loaded document and the reporting manager, which is null unless
            /// reporting is on and the accessor offers reporting support.
            /// </summary>
            protected Func<IDocument, IGaltarixReporting, TReturn> DocumentAction;
            /// <summary>
            /// Optional. Runs after the save, and its result replaces the main action's result.
            /// </summary>
            protected Func<IDocument, IGaltarixReporting, TReturn> PostSaveAction;
            /// <summary>
            /// Used only in info-only mode, where Run reads document information instead of loading
            /// the full document.
            /// </summary>
            protected Func<IDocumentInfo, TReturn> DocumentInfoAction;

            /// <summary>
            /// True by default, so a normal load locks the document. AsReadOnly clears it, which
            /// also turns off the unlock in the failure path.
            /// </summary>
            protected bool RequiresLock { get; set; }

            protected DocumentLoadFlags LoadOptions { get; set; }

            /// <summary>
            /// Chooses which Run branch executes. ProcessDocumentInfo overloads require it;
            /// ProcessDocument overloads in DocumentScope refuse it.
            /// </summary>
            protected bool DocInformationOnly { get; set; }

            private string _documentId;

            public DocumentScopeBase(IDataAccessor accessor) : base(accessor)
            {
                RequiresLock = true;
            }

            /// <summary>
            /// Write-once: the checker validates the id format, and a second assignment throws even
            /// when the value is the same.
            /// </summary>
            internal string DocumentId
            {
                get { return _documentId; }
                set
                {
                    Check.Parameter(value, "DocumentId").IsValidId();
                    // Reads through the property, so any non-empty earlier id blocks reassignment.
                    // ForDocument after ProcessDocument(docId, ...) therefore throws.
                    if (!string.IsNullOrEmpty(DocumentId)) throw new InvalidOperationException("Document id is already assigned");
                    _documentId = value;
                }
            }

            public TImpl ForDocument(string docId)
            {
                DocumentId = docId;
                return (TImpl) this;
            }

            public TImpl RequiresDocInformationOnly()
            {
                // Must be called before any document action is assigned, because setting info-only
                // afterwards would leave a stored action that Run never calls.
                if (DocumentAction != null) throw new InvalidOperationException("You can do the both: regular document and DocumentInfo actions");
                DocInformationOnly = true;
                return (TImpl) this;
            }

            public override TImpl AsReadOnly()
            {
                // Base sets IsReadOnlyAccess to skip the save; this override also loads without a
                // lock.
                base.AsReadOnly();

                RequiresLock = false;

                return (TImpl) this;
            }

            public TImpl WithLoadOptions(DocumentLoadFlags loadOptions)
            {
                // Passed into DocumentLoadOptions in the full-load branch only. The info branch
                // ignores it.
                LoadOptions = loadOptions;
                return (TImpl) this;
            }

            public TReturn Run()
            {
                // Info-only mode takes the lighter branch with no lock, save, post-save or
                // reporting.
                if (DocInformationOnly)
                {
                    return RunDocInformationAction();
                }
                else
                {
                    return RunDocumentAction();
                }
            }

            /// <summary>
            /// Reads document information once and hands it to DocumentInfoAction. Only the action
            /// itself is inside the try, so validation, lookup and not-found errors propagate
            /// without the logging and handling below.
            /// </summary>
            private TReturn RunDocInformationAction()
            {
                // A null ScopeLogger is allowed here, because a using statement skips Dispose when
                // the resource is null.
                using (ScopeLogger)
                {
                    ValidationLogic();

                    // Looks up by DocumentId, so ForDocument or an id-taking Process overload must
                    // have run first.
                    var doc = Accessor.GetDocumentInformation(DocumentId);

                    CheckDocumentIsFound(doc, DocumentId);

                    try
                    {
                        var pVal = DocumentInfoAction(doc);

                        return pVal;
                    }
                    catch (Exception e)
                    {
                        LogTool.LogExceptionError(e);

                        // Only the error code is handed to the handler on this branch.
                        if (ErrorHandling != null)
                            ExceptionHandler.HandleGenericException(e, ErrorHandling.ErrorCode);
                        else
                            ExceptionHandler.HandleGenericException(e, DSErrorCode.DocServicesAPIException);
                        // Reached only if the handler returns, and rethrows the original exception
                        // with its stack trace intact.
                        throw;
                    }
                }
            }

            /// <summary>
            /// Full cycle: validate, mark the session transient, load with the configured flags and
            /// lock, act, save, post-save, then close reporting. Failures inside the try also
            /// release the lock and go through ExceptionHandler.
            /// </summary>
            private TReturn RunDocumentAction()
            {
                using (ScopeLogger)
                {
                    ValidationLogic();

                    // Set before loading so the load, the action and the save all run on a
                    // transient session when reporting is on. The finally block resets it.
                    EnableSessionAsTransientIfNeeded(true);

                    // RequiresLock decides whether this load takes a repository lock. The catch
                    // block relies on the same flag to undo it.
                    var doc = Accessor.GetDocument(DocumentId, new DocumentLoadOptions {LoadOptions = LoadOptions,
                        RequiresLock = RequiresLock});

                    CheckDocumentIsFound(doc, DocumentId);

                    var repSupport = Accessor.GetReportingSupport();

                    // A reporting batch opens only when reporting is on and the accessor supplies
                    // support, and it is rooted at the document's root folder. Otherwise the
                    // action receives null.
                    IGaltarixReporting reportingManager = DoReporting && repSupport != null ?
                        repSupport.OpenReportingBatchSession(Accessor, doc.RootFolder) : null;

                    // Lets the finally block tell success from failure, so the reporting batch is
                    // saved only after a clean run.
                    bool wasException = false;

                    try
                    {
                        var pVal = DocumentAction(doc, reportingManager);

                        // Example: AsReadOnly() or WithCustomSave() each skip this save. A plain
                        // writable scope saves with ObjectSaveOptions.
                        if (!IsReadOnlyAccess && !CustomSaveAction)
                        {
                            Accessor.SaveDocument(doc, ObjectSaveOptions);
                        }

                        if (PostSaveAction != null)
                        {
                            //re-assign the returned object
                            pVal = PostSaveAction(doc, reportingManager);
                        }
                        
                        return pVal;
                    }
                    catch (Exception e)
                    {
                        // Recorded before logging, so the finally block still skips the reporting
                        // save even if logging or handling throws.
                        wasException = true;
                        LogTool.LogExceptionError(e);

                        // Only the save releases the lock that the load took in the repository, so a refused action
                        // releases it here (a batch's accessor keeps its locks for the batch).
                        if (RequiresLock && Accessor is DataLayerAccessor)
                        {
                            Accessor.GetRepository().UnlockDocument(doc);
                        }

                        // Unlike the info branch, this passes the UI message and args as well as
                        // the code.
                        if (ErrorHandling != null)
                            ExceptionHandler.HandleGenericException(e, ErrorHandling.ErrorCode, ErrorHandling.UIMessage,
                                ErrorHandling.MessageArgs);
                        else
                            ExceptionHandler.HandleGenericException(e, DSErrorCode.DocServicesAPIException);
                        throw;
                    }
                    finally
                    {
                        // Always resets the transient flag. The reporting batch is saved only when
                        // the action, save and post-save all completed without exception.
                        EnableSessionAsTransientIfNeeded(false);

                        if (!wasException && reportingManager != null)
                        {
                            repSupport.SaveReportingBatchSession(Accessor, reportingManager, true, doc);
                        }
                    }
                }
            }

            /// <summary>
            /// Runs the checker action before anything is loaded. When error localization is set,
            /// the code, message and args go along to Validation.Run.
            /// </summary>
            private void ValidationLogic()
            {
                if (ValidationAction != null)
                {
                    if (ErrorHandling != null)
                        Validation.Run(ErrorHandling.ErrorCode, ErrorHandling.UIMessage, ErrorHandling.MessageArgs,
                            ValidationAction);
                    else
                        Validation.Run(ValidationAction);
                }
            }

            /// <summary>
            /// Shared not-found guard. Example: a null lookup for id "A1" throws
            /// DocumentServicesExceptionEx with DocumentActionFailedError and the user message
            /// "Document with id 'A1' can't be found".
            /// </summary>
            internal static void CheckDocumentIsFound(IDocumentInfo doc, string docId)
            {
                if (doc == null)
                {
                    var exObj = new DocumentServicesExceptionEx(DSErrorCode.DocumentActionFailedError, docId);
                    exObj.UserMessage = string.Format("Document with id '{0}' can't be found", docId);
                    throw exObj;
                }
            }
        }

        /// <summary>
        /// Document scope whose actions return a T, which Run passes back to the caller.
        /// </summary>
        internal class DocumentScope<T>
            : DocumentScopeBase<DocumentScope<T>, T>
        {
            public DocumentScope(IDataAccessor accessor) : base(accessor)
            {
            }

            public DocumentScope<T> ProcessDocumentInfo(string docId, Func<IDocumentInfo, T> action)
            {
                // Stores the action first and then the id, so RequiresDocInformationOnly must
                // already be in the chain or the inner call throws.
                return ProcessDocumentInfo(action).ForDocument(docId);

            }

            public DocumentScope<T> ProcessDocumentInfo(Func<IDocumentInfo, T> action)
            {
                // Info-only mode must be switched on first. This keeps the info action and the
                // full-document action from both being configured.
                if (!DocInformationOnly)
                    throw new InvalidOperationException("Specify modifier RequiresDocInformationOnly()");

                DocumentInfoAction = action;
                return this;
            }

            public DocumentScope<T> ProcessDocument(Func<IDocument, T> action)
            {
                if (DocInformationOnly) throw new InvalidOperationException("You cannot process a Document if DocumentInfo is requested");

                // Adapts the one-argument action by ignoring the reporting manager. It overwrites
                // any earlier action without the duplicate check of the reporting overload.
                DocumentAction = (d, _) => action(d);
                return this;
            }

            public DocumentScope<T> ProcessDocument(string docId, Func<IDocument, T> action)
            {
                if (DocInformationOnly) throw new InvalidOperationException("You cannot process a Document if DocumentInfo is requested");

                DocumentAction = (d, _) => action(d);
                return ForDocument(docId);
            }

            public DocumentScope<T> ProcessDocument(string docId, Func<IDocument, IGaltarixReporting, T> action)
            {
                // Goes through the reporting overload, so WithReporting must already be set.
                return ProcessDocument(action).ForDocument(docId);
            }

            public DocumentScope<T> ProcessDocument(Func<IDocument, IGaltarixReporting, T> action)
            {
                if (DocInformationOnly) throw new InvalidOperationException("You can't do the both: regular document and DocumentInfo actions");
                if (DocumentAction != null) throw new InvalidOperationException("Document processing is already assigned");
                // The reporting manager is only opened when DoReporting is on, so this overload
                // insists on it rather than handing the action a null manager.
                if (!DoReporting) throw new InvalidOperationException("you must add .WithReporting() modifier");

                DocumentAction = action;
                return this;
            }

            public DocumentScope<T> WithPostSaveProcess(Func<IDocument, T> postSave)
            {
                // Wraps the one-argument post-save, so the reporting checks below still apply and
                // WithReporting is required even for this overload.
                return WithPostSaveProcess((doc, _) => postSave(doc));
            }

            public DocumentScope<T> WithPostSaveProcess(Func<IDocument, IGaltarixReporting, T> postSave)
            {
                if (DocInformationOnly) throw new InvalidOperationException("Post-save isn't supported for IDocumentInfo processing");
                if (!DoReporting) throw new InvalidOperationException("you must add .WithReporting() modifier");

                // Replaces any earlier post-save action. Run calls it only after the main action
                // and the save succeed.
                PostSaveAction = postSave;
                return this;
            }
        }

        /// <summary>
        /// Document scope for side-effect actions. Every wrapper returns null, so Run on this scope
        /// always returns null.
        /// </summary>
        internal class ActionDocumentScope : DocumentScopeBase<ActionDocumentScope, object>
        {
            public ActionDocumentScope(IDataAccessor accessor) : base(accessor)
            {
            }

            public ActionDocumentScope ProcessDocumentInfo(string docId, Action<IDocumentInfo> action)
            {
                return ProcessDocumentInfo(action).ForDocument(docId);
            }

            public ActionDocumentScope ProcessDocumentInfo(Action<IDocumentInfo> action)
            {
                if (!DocInformationOnly)
                    throw new InvalidOperationException("Specify modifier RequiresDocInformationOnly()");

                // Wraps the caller's action so it fits the TReturn delegate, returning null after
                // it runs.
                DocumentInfoAction = d =>
                {
                    action(d);
                    return null;
                };
                return this;
            }

            public ActionDocumentScope ProcessDocument(Action<IDocument> action)
            {
                // Replaces any earlier action without the duplicate or reporting checks of the
                // two-argument overload.
                DocumentAction = (d, _) =>
                {
                    action(d);
                    return null;
                };
                return this;
            }

            public ActionDocumentScope ProcessDocument(string docId, Action<IDocument> action)
            {
                return ProcessDocument(action).ForDocument(docId);
            }

            public ActionDocumentScope ProcessDocument(string docId, Action<IDocument, IGaltarixReporting> action)
            {
                return ProcessDocument(action).ForDocument(docId);
            }

            public ActionDocumentScope ProcessDocument(Action<IDocument, IGaltarixReporting> action)
            {
                // Refuses a second assignment and requires WithReporting first, as in
                // DocumentScope.
                if (DocumentAction != null) throw new InvalidOperationException("Document processing is already assigned");
                if (!DoReporting) throw new InvalidOperationException("you must add .WithReporting() modifier");

                DocumentAction = (d, r) =>
                {
                    action(d, r);
                    return null;
                };
                return this;
            }

            public ActionDocumentScope WithPostSaveProcess(Action<IDocument> postSave)
            {
                return WithPostSaveProcess((doc, _) => postSave(doc));
            }

            public ActionDocumentScope WithPostSaveProcess(Action<IDocument, IGaltarixReporting> postSave)
            {
                if (DocInformationOnly) throw new InvalidOperationException("Post-save isn't supported for IDocumentInfo processing");
                if (!DoReporting) throw new InvalidOperationException("you must add .WithReporting() modifier");

                // Run's return value here comes from this null-returning wrapper whenever a
                // post-save action is set.
                PostSaveAction = (d, r) =>
                {
                    postSave(d, r);
                    return null;
                };
                return this;
            }
        }

        /// <summary>
        /// Folder counterpart of DocumentScopeBase. It adds a pluggable folder retrieval, an
        /// optional set of document ids to load, and a root-folder fallback when opening reporting.
        /// </summary>
        internal class FolderScopeBase<TImpl, TReturn> : AccessScopeBase<TImpl>
            where TImpl : FolderScopeBase<TImpl, TReturn>
        {
            protected Func<IFolder, IGaltarixReporting, TReturn> FolderAction;
            protected Func<IFolder, IGaltarixReporting, TReturn> PostSaveAction;
            protected Func<IFolderInfo, TReturn> FolderInfoAction;

            /// <summary>
            /// When set, it replaces Accessor.GetFolder. It receives the built load options and
            /// returns the folder's id together with the folder.
            /// </summary>
            protected Func<FolderLoadOptions, Tuple<string, IFolder>> CustomFolderRetrieval;

            private string _folderId;

            internal bool RequiresLock { get; set; }
            internal FolderLoadFlags LoadOptions { get; set; }
            /// <summary>
            /// Passed to the folder load only when a lock is required. A read-only scope loads
            /// without this list.
            /// </summary>
            internal ICollection<string> DocumentIds { get; set; }
            /// <summary>
            /// Chooses the info-only Run branch, as DocInformationOnly does for documents.
            /// </summary>
            internal bool FolderInfoOnly { get; set; }

            public FolderScopeBase(IDataAccessor accessor) : base(accessor)
            {
                RequiresLock = true;
            }

            /// <summary>
            /// Write-once like DocumentId. RetrieveFolder may also assign it from a custom
            /// retrieval.
            /// </summary>
            internal string FolderId
            {
                get { return _folderId; }
                set
                {
                    Check.Parameter(value, "FolderId").IsValidId();
                    if (!string.IsNullOrEmpty(FolderId)) throw new InvalidOperationException("FolderId id is already assigned");
                    _folderId = value;
                }
            }

            public TImpl WithCustomFolderRetrieve(Func<FolderLoadOptions, Tuple<string, IFolder>> customFolderRetrieval)
            {
                CustomFolderRetrieval = customFolderRetrieval;
                return (TImpl) this;
            }

            public TImpl ForFolder(string folderid)
            {
                FolderId = folderid;
                return (TImpl) this;
            }

            public TImpl RequiresFolderInformationOnly()
            {
                // Must precede any folder action, mirroring RequiresDocInformationOnly.
                if (FolderAction != null) throw new InvalidOperationException("You can do the both: regular folder and FolderInfo actions");
                FolderInfoOnly = true;
                return (TImpl) this;
            }

            public override TImpl AsReadOnly()
            {
                base.AsReadOnly();
                // Besides skipping the save, loads the folder without a lock, which also turns off
                // the unlock in the failure path.
                RequiresLock = false;
                return (TImpl) this;
            }

            public TImpl WithLoadOptions(FolderLoadFlags loadOptions)
            {
                LoadOptions = loadOptions;
                return (TImpl) this;
            }

            public TImpl ForDocuments(ICollection<string> docIds)
            {
                // Stored as given. RunFolderAction forwards it only when RequiresLock is true.
                DocumentIds = docIds;
                return (TImpl) this;
            }

            public TReturn Run()
            {
                if (FolderInfoOnly)
                {
                    return RunFolderInformationAction();
                }
                else
                {
                    return RunFolderAction();
                }
            }

            /// <summary>
            /// Reads folder information and runs FolderInfoAction. There is no lock, save or
            /// reporting, and only the action is inside the try.
            /// </summary>
            private TReturn RunFolderInformationAction()
            {
                using (ScopeLogger)
                {
                    ValidationLogic();

                    // Always looks up by FolderId; custom retrieval is not consulted in this
                    // branch.
                    var folder = Accessor.GetFolderInformation(FolderId);
                    CheckFolderIsFound(folder, FolderId);

                    try
                    {
                        var pVal = FolderInfoAction(folder);

                        return pVal;
                    }
                    catch (Exception e)
                    {
                        LogTool.LogExceptionError(e);

                        if (ErrorHandling != null)
                            ExceptionHandler.HandleGenericException(e, ErrorHandling.ErrorCode);
                        else
                            ExceptionHandler.HandleGenericException(e, DSErrorCode.DocServicesAPIException);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Same cycle as RunDocumentAction, but the folder comes from RetrieveFolder and is
            /// saved with SaveFolder.
            /// </summary>
            private TReturn RunFolderAction()
            {
                using (ScopeLogger)
                {
                    ValidationLogic();

                    EnableSessionAsTransientIfNeeded(true);

                    // Example: a read-only scope sends DocIds null and RequiresLock false. A
                    // locking scope sends the ForDocuments list.
                    var folder = RetrieveFolder(new FolderLoadOptions {LoadOptions = LoadOptions,
                        DocIds = RequiresLock ? DocumentIds : null, RequiresLock = RequiresLock});

                    // FolderId may have just been filled in by RetrieveFolder, so the not-found
                    // message can name an id supplied by the custom retrieval.
                    CheckFolderIsFound(folder, FolderId);

                    var repSupport = Accessor.GetReportingSupport();

                    // Reporting is rooted at the folder's root folder, or at the folder itself
                    // when RootFolder is null.
                    IGaltarixReporting reportingManager = DoReporting ?
                        repSupport.OpenReportingBatchSession(Accessor, folder.RootFolder ?? folder) : null;

                    bool wasException = false;

                    try
                    {
                        // The manager passed here is null when reporting is off.
                        var pVal = FolderAction(folder, reportingManager);

                        if (!IsReadOnlyAccess && !CustomSaveAction)
                        {
                            Accessor.SaveFolder(folder, ObjectSaveOptions);
                        }

                        if (PostSaveAction != null)
                        {
                            // Runs after the save, and its result replaces the folder action's
                            // result.
                            pVal = PostSaveAction(folder, reportingManager);
                        }

                        return pVal;
                    }
                    catch (Exception e)
                    {
                        wasException = true;
                        LogTool.LogExceptionError(e);

                        // As in RunDocumentAction: only the save releases the lock that the load took.
                        if (RequiresLock && Accessor is DataLayerAccessor)
                        {
                            Accessor.GetRepository().UnlockFolder(folder);
                        }

                        // Only the error code is passed here, without the UI message and args.
                        if (ErrorHandling != null)
                            ExceptionHandler.HandleGenericException(e, ErrorHandling.ErrorCode);
                        else
                            ExceptionHandler.HandleGenericException(e, DSErrorCode.DocServicesAPIException);
                        throw;
                    }
                    finally
                    {
                        EnableSessionAsTransientIfNeeded(false);

                        // Saves the reporting batch only after a fully successful run, as in the
                        // document branch.
                        if (!wasException && reportingManager != null)
                        {
                            repSupport.SaveReportingBatchSession(Accessor, reportingManager, true, folder);
                        }
                    }
                }
            }

            /// <summary>
            /// Folder version of the not-found guard. It uses FolderActionFailedError and the
            /// message "Folder with id '...' can't be found".
            /// </summary>
            internal static void CheckFolderIsFound(IFolderInfo folder, string folderId)
            {
                if (folder == null)
                {
                    var exObj = new DocumentServicesExceptionEx(DSErrorCode.FolderActionFailedError, folderId);
                    exObj.UserMessage = string.Format("Folder with id '{0}' can't be found", folderId);
                    throw exObj;
                }
            }

            /// <summary>
            /// Uses the custom retrieval when one is configured, and otherwise loads FolderId
            /// through the accessor with the given options.
            /// </summary>
            private IFolder RetrieveFolder(FolderLoadOptions folderLoadOptions)
            {
                if (CustomFolderRetrieval != null)
                {
                    var tuple = CustomFolderRetrieval(folderLoadOptions);

                    //adjust FolderId parameter if need
                    if (!string.IsNullOrWhiteSpace(tuple.Item1))
                    {
                        // When FolderId is still empty, the returned id is adopted. When FolderId
                        // already holds a different id, the write-once setter throws
                        // InvalidOperationException.
                        if (string.IsNullOrWhiteSpace(FolderId) || !tuple.Item1.Equals(FolderId)) ForFolder(tuple.Item1);
                    }

                    // A null folder here is reported by CheckFolderIsFound right after.
                    return tuple.Item2;
                }

                return Accessor.GetFolder(FolderId, folderLoadOptions);
            }

            /// <summary>
            /// Same validation step as in the document scope: it runs before retrieval and uses the
            /// localized error settings when present.
            /// </summary>
            private void ValidationLogic()
            {
                if (ValidationAction != null)
                {
                    if (ErrorHandling != null)
                        Validation.Run(ErrorHandling.ErrorCode, ErrorHandling.UIMessage, ErrorHandling.MessageArgs,
                            ValidationAction);
                    else
                        Validation.Run(ValidationAction);
                }
            }
        }

        /// <summary>
        /// Folder scope whose actions return a T, which Run passes back to the caller.
        /// </summary>
        internal class FolderScope<T>
            : FolderScopeBase<FolderScope<T>, T>
        {
            public FolderScope(IDataAccessor accessor) : base(accessor)
            {
            }

            public FolderScope<T> ProcessFolderInfo(string folderId, Func<IFolderInfo, T> action)
            {
                return ProcessFolderInfo(action).ForFolder(folderId);
            }

            public FolderScope<T> ProcessFolderInfo(Func<IFolderInfo, T> action)
            {
                // Info-only mode must already be on, so a folder action and a folder-info action
                // are never both configured.
                if (!FolderInfoOnly) throw new InvalidOperationException("Specify modifier RequiresFolderInformationOnly()");

                FolderInfoAction = action;
                return this;
            }

            public FolderScope<T> ProcessFolder(Func<IFolder, T> action)
            {
                if (FolderInfoOnly) throw new InvalidOperationException("You can do the both: regular folder and FolderInfo actions");

                // Ignores the reporting manager. It overwrites any earlier action without the
                // duplicate check.
                FolderAction = (folder, _) => action(folder);
                return this;
            }

            public FolderScope<T> ProcessFolder(string folderId, Func<IFolder, T> action)
            {
                if (FolderInfoOnly) throw new InvalidOperationException("You can do the both: regular folder and FolderInfo actions");

                FolderAction = (folder, _) => action(folder);
                return ForFolder(folderId);
            }

            public FolderScope<T> ProcessFolder(string folderId, Func<IFolder, IGaltarixReporting, T> action)
            {
                return ProcessFolder(action).ForFolder(folderId);
            }

            /// <summary>
            /// Requires WithReporting first and refuses a second folder action. Both overloads that
            /// take a reporting manager route through here.
            /// </summary>
            public virtual FolderScope<T> ProcessFolder(Func<IFolder, IGaltarixReporting, T> action)
            {
                if (FolderInfoOnly) throw new InvalidOperationException("You can do the both: regular folder and FolderInfo actions");
                if (FolderAction != null) throw new InvalidOperationException("Folder processing is already assigned");
                if (!DoReporting) throw new InvalidOperationException("you must add .WithReporting() modifier");

                FolderAction = action;
                return this;
            }

            public FolderScope<T> WithPostSaveProcess(Func<IFolder, T> postSave)
            {
                return WithPostSaveProcess((folder, _) => postSave(folder));
            }

            public FolderScope<T> WithPostSaveProcess(Func<IFolder, IGaltarixReporting, T> postSave)
            {
                if (FolderInfoOnly) throw new InvalidOperationException("Post-save isn't supported for IFolderInfo processing");
                if (!DoReporting) throw new InvalidOperationException("you must add .WithReporting() modifier");

                // Replaces any earlier post-save action. It runs only after the main action and
                // the save succeed.
                PostSaveAction = postSave;
                return this;
            }
        }

        /// <summary>
        /// Folder scope for side-effect actions. Every wrapper returns null, so Run on this scope
        /// always returns null.
        /// </summary>
        internal class ActionFolderScope
            : FolderScopeBase<ActionFolderScope, object>
        {
            public ActionFolderScope(IDataAccessor accessor) : base(accessor)
            {
            }

            public ActionFolderScope ProcessDocumentInfo(string folderId, Action<IFolderInfo> action)
            {
                return ProcessDocumentInfo(action).ForFolder(folderId);
            }

            /// <summary>
            /// Stores the folder-info action, wrapped to return null, and requires
            /// RequiresFolderInformationOnly first.
            /// </summary>
            public ActionFolderScope ProcessDocumentInfo(Action<IFolderInfo> action)
            {
                if (!FolderInfoOnly) throw new InvalidOperationException("Specify modifier RequiresFolderInformationOnly()");

                FolderInfoAction = f =>
                {
                    action(f);
                    return null;
                };
                return this;
            }

            public ActionFolderScope ProcessFolder(Action<IFolder> action)
            {
                // Replaces any earlier folder action without the duplicate or reporting checks.
                FolderAction = (f, _) =>
                {
                    action(f);
                    return null;
                };
                return this;
            }

            public ActionFolderScope ProcessFolder(string folderId, Action<IFolder> action)
            {
                return ProcessFolder(action).ForFolder(folderId);
            }

            public ActionFolderScope ProcessFolder(string folderId, Action<IFolder, IGaltarixReporting> action)
            {
                return ProcessFolder(action).ForFolder(folderId);
            }

            public ActionFolderScope ProcessFolder(Action<IFolder, IGaltarixReporting> action)
            {
                // Refuses a second assignment and requires WithReporting first.
                if (FolderAction != null) throw new InvalidOperationException("Folder processing is already assigned");
                if (!DoReporting) throw new InvalidOperationException("you must add .WithReporting() modifier");

                FolderAction = (f, r) =>
                {
                    action(f, r);
                    return null;
                };
                return this;
            }

            public ActionFolderScope WithPostSaveProcess(Action<IFolder> postSave)
            {
                return WithPostSaveProcess((folder, _) => postSave(folder));
            }

            public ActionFolderScope WithPostSaveProcess(Action<IFolder, IGaltarixReporting> postSave)
            {
                if (FolderInfoOnly) throw new InvalidOperationException("Post-save isn't supported for IFolderInfo processing");
                if (!DoReporting) throw new InvalidOperationException("you must add .WithReporting() modifier");

                // Wrapped to return null, which becomes Run's result whenever a post-save action
                // is set.
                PostSaveAction = (f, r) =>
                {
                    postSave(f, r);
                    return null;
                };
                return this;
            }
        }

        /// <summary>
        /// Creates a side-effect document scope with the error code preset and no UI message. A
        /// later WithErrorLocalization keeps this code and only sets the message.
        /// </summary>
        public static ActionDocumentScope DefineDocumentActionOperation(this IDataAccessor accessor, DSErrorCode errorCode,
            string logFormatMsg = null, params object[] msgParams)
        {
            var scope = new ActionDocumentScope(accessor).WithErrorLocalization(errorCode, null);

            // Scope logging is attached only when a format message is given. The params arguments
            // go into the same ScopeLog.
            if (logFormatMsg != null) scope = scope.WithScopeLogging(new ScopeLog(logFormatMsg, msgParams));

            return scope;
        }

        /// <summary>
        /// Without an error code the scope falls back to DocServicesAPIException until
        /// WithErrorLocalization is called.
        /// </summary>
        public static ActionDocumentScope DefineDocumentActionOperation(this IDataAccessor accessor,
            string logFormatMsg = null, params object[] msgParams)
        {
            var scope = new ActionDocumentScope(accessor);

            if (logFormatMsg != null) scope = scope.WithScopeLogging(new ScopeLog(logFormatMsg, msgParams));

            return scope;
        }

        /// <summary>
        /// Typed document scope with a preset error code. The log format here has no default, so
        /// callers pass it or pass null.
        /// </summary>
        public static DocumentScope<T> DefineDocumentOperation<T>(this IDataAccessor accessor, DSErrorCode errorCode,
            string logFormatMsg, params object[] msgParams)
        {
            var scope = new DocumentScope<T>(accessor).WithErrorLocalization(errorCode, null);

            if (logFormatMsg != null) scope = scope.WithScopeLogging(new ScopeLog(logFormatMsg, msgParams));

            return scope;
        }

        /// <summary>
        /// Typed document scope with no preset error handling. Logging is optional, as above.
        /// </summary>
        public static DocumentScope<T> DefineDocumentOperation<T>(this IDataAccessor accessor,
            string logFormatMsg, params object[] msgParams)
        {
            var scope = new DocumentScope<T>(accessor);

            if (logFormatMsg != null) scope = scope.WithScopeLogging(new ScopeLog(logFormatMsg, msgParams));

            return scope;
        }

        /// <summary>
        /// Side-effect folder scope with a preset error code, built the same way as the document
        /// variant.
        /// </summary>
        public static ActionFolderScope DefineFolderActionOperation(
            this IDataAccessor accessor, 
            DSErrorCode errorCode,
            string logFormatMsg = null, params object[] msgParams)
        {
            var scope = new ActionFolderScope(accessor).WithErrorLocalization(errorCode, null);

            if (logFormatMsg != null) scope = scope.WithScopeLogging(new ScopeLog(logFormatMsg, msgParams));

            return scope;
        }

        /// <summary>
        /// Side-effect folder scope with default error handling.
        /// </summary>
        public static ActionFolderScope DefineFolderActionOperation(
            this IDataAccessor accessor,
            string logFormatMsg = null, params object[] msgParams)
        {
            var scope = new ActionFolderScope(accessor);

            if (logFormatMsg != null) scope = scope.WithScopeLogging(new ScopeLog(logFormatMsg, msgParams));

            return scope;
        }

        /// <summary>
        /// Typed folder scope with a preset error code. Its log format defaults to null, so no
        /// logger is attached unless one is given.
        /// </summary>
        public static FolderScope<T> DefineFolderOperation<T>(this IDataAccessor accessor, DSErrorCode errorCode,
            string logFormatMsg = null, params object[] msgParams)
        {
            var scope = new FolderScope<T>(accessor).WithErrorLocalization(errorCode, null);

            if (logFormatMsg != null) scope = scope.WithScopeLogging(new ScopeLog(logFormatMsg, msgParams));

            return scope;
        }

        /// <summary>
        /// Typed folder scope with default error handling and optional logging.
        /// </summary>
        public static FolderScope<T> DefineFolderOperation<T>(this IDataAccessor accessor,
            string logFormatMsg, params object[] msgParams)
        {
            var scope = new FolderScope<T>(accessor);

            if (logFormatMsg != null) scope = scope.WithScopeLogging(new ScopeLog(logFormatMsg, msgParams));

            return scope;
        }
    }
}
