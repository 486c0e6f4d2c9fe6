using DalsaTix.Common;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.ErrorHandling;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.TaldeRo.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;
namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// This class simplify the access to CaptureDs properly redirecting
    /// calls either to API/SDK/Automation Service.
    /// It works as a singleton linked to the current Capture Context.
    /// </summary>
    internal class ScopedCaptureApi : IDisposable
    {
        private bool batchCacheHybridModeBefore = false;
        private bool hybridCacheScopeBegun = false;
        private string captureContextKeyBefore = null;
        private bool objectOwned;

        private ILocalSdkService localSdkService = null;
        private ISdkService documentApi = null;
        private IThinClientService thinClientApi = null;
        private ReportingCallModeScope reportingSystemCallModeScope = null;
        /// <summary>
        /// The reporting call mode scope gets the inverse of isForThinClientOperation and stays
        /// open until Dispose.
        /// </summary>
        private ScopedCaptureApi(bool isForThinClientOperation)
        {
            reportingSystemCallModeScope = new ReportingCallModeScope(!isForThinClientOperation);
            // Captured before InitializeService changes BatchCacheHybridMode or ContextStorageKey,
            // so disposal or a failed initialization can put the earlier values back.
            CaptureState();
        }

        public bool ObjectOwned { get { return objectOwned; } }
        public ISdkService DocumentApi
        {
            get { return documentApi; }
        }

        public IThinClientService ThinClientApi
        {
            get { return thinClientApi; }
        }
        public ILocalSdkService LocalSdkService
        {
            get { return localSdkService; }
        }

        /// <summary>
        /// False when hybrid mode was already on before this scope. The second-level cache scope is
        /// then neither begun nor ended here, and is left to whatever turned hybrid mode on.
        /// </summary>
        private bool ManageHybridCacheLifeScope
        {
            get { return !batchCacheHybridModeBefore; }
        }

        /// <summary>
        /// Inside a batch this attaches to the batch document service. Outside a batch it uses the
        /// shared SDK document services.
        /// </summary>
        public static ScopedCaptureApi CreateOrAttach(CommonInfo commonInfo)
        {
            using (LogTool.Scope("ScopedCaptureApi.CreateOrAttach"))
            {
                var scope = new ScopedCaptureApi(false);
                // On failure SafeCall undoes the context changes and rethrows. No scope is
                // returned, so the caller has nothing to dispose.
                scope.SafeCall(() =>
                {
                    scope.InitializeService(commonInfo, false, false, null);
                });
                return scope;
            }
        }

        /// <summary>
        /// Use this method when an API call requires the Thin Client service (i.e. SdkImportService)
        /// </summary>
        public static ScopedCaptureApi CreateOrAttachThinClientService(CommonInfo commonInfo, [CallerMemberName] string propertyName = "")
        {
            using (LogTool.Scope("ScopedCaptureApi.CreateOrAttachThinClientService (called from {0})", propertyName))
            {
                // Thin client access needs a batch. Without a batch id InitializeService throws.
                var scope = new ScopedCaptureApi(true);
                scope.SafeCall(() =>
                {
                    scope.InitializeService(commonInfo, false, true, null);
                });
                return scope;
            }
        }

        /// <summary>
        /// It creates a new scope of local API (not to be passed to the Automation Service)
        /// It initializes a local ISdkService with the specified object in its data object cache, so calls 
        /// affecting that object and/or its children objects will return them as if fetched from the Automation Service
        /// In order to get the modified values, call the GetContextDataChangeRequest() method
        /// </summary>
        public static ScopedCaptureApi InitializeScopeOverExternalDocument(CommonInfo commonInfo, IRepository dataLayerRepository, IDocument document)
        {
            using (LogTool.Scope("ScopedCaptureApi.InitializeScopeOverExternalDocument"))
            {
                var scope = new ScopedCaptureApi(false);
                scope.SafeCall(() =>
                {
                    scope.InitializeService(commonInfo, true, false, dataLayerRepository);
                    // Local changes begin only when the service obtained is an ILocalSdkService.
                    // Otherwise the scope behaves like a plain attach.
                    if (scope.localSdkService != null)
                    {
                        scope.localSdkService.BeginLocalChangesOverData(dataLayerRepository, document);
                    }
                });
                return scope;
            }
        }

        /// <summary>
        /// It creates a new scope of local API (not to be passed to the Automation Service)
        /// It initializes a local ISdkService with the specified object in its data object cache, so calls 
        /// affecting that object and/or its children objects will return them as if fetched from the Automation Service
        /// In order to get the modified values, call the GetContextDataChangeRequest() method
        /// </summary>
        public static ScopedCaptureApi InitializeScopeOverExternalFolder(CommonInfo commonInfo, IRepository dataLayerRepository, IFolder folder)
        {
            using (LogTool.Scope("ScopedCaptureApi.InitializeScopeOverExternalFolder"))
            {
                var scope = new ScopedCaptureApi(false);
                scope.SafeCall(() =>
                {
                    scope.InitializeService(commonInfo, true, false, dataLayerRepository);
                    if (scope.localSdkService != null)
                    {
                        scope.localSdkService.BeginLocalChangesOverData(dataLayerRepository, folder);
                    }
                });
                return scope;
            }
        }

        /// <summary>
        /// It creates a new scope of local API (not to be passed to the Automation Service)
        /// It initializes a local ISdkService with the specified object in its data object cache, so calls 
        /// affecting that object and/or its children objects will return them as if fetched from the Automation Service
        /// In order to get the modified values, call the GetContextDataChangeRequest() method
        /// </summary>
        public static ScopedCaptureApi InitializeScopeOverOwnedObject(CommonInfo commonInfo, string objectId, bool isFolder)
        {
            using (LogTool.Scope("ScopedCaptureApi.InitializeScopeOverOwnedObject"))
            {
                var scope = new ScopedCaptureApi(false);
                scope.SafeCall(() =>
                {
                    // Inside a scope over the object or a folder above it (ValidateHierarchy validates the folder and each of
                    // its documents so), the scope attaches to the enclosing one as CreateOrAttach does: it works under that
                    // scope's lock, and the enclosing scope commits and ends the local changes.
                    bool enclosed = IsEnclosedInScope(commonInfo, objectId, isFolder);
                    scope.InitializeService(commonInfo, !enclosed, false, null);
                    if (enclosed)
                    {
                        scope.localSdkService = null;
                    }
                    else if (scope.localSdkService != null)
                    {
                        scope.localSdkService.BeginLocalChangesOverData(objectId, isFolder);
                        // Set only after local changes have begun. ObjectOwned stays false when
                        // there is no local service or when BeginLocalChangesOverData throws.
                        scope.objectOwned = true;
                    }
                });
                return scope;
            }
        }

        private static bool IsEnclosedInScope(CommonInfo commonInfo, string objectId, bool isFolder)
        {
            string key = CaptureContextData.Current.ContextStorageKey;
            if (!string.IsNullOrEmpty(CaptureContextData.Current.BatchId) || string.IsNullOrEmpty(key))
            {
                return false;
            }

            using (var enclosing = DocumentServicesFactory.GetLocalSdkDocumentService(commonInfo, CaptureDsUtility.GetConfigurationManager(), ref key))
            {
                var local = enclosing as ILocalSdkService;
                try
                {
                    var folder = local != null ? local.GetLocalContextFolder() : null;
                    var document = folder == null && local != null ? local.GetLocalContextDocument() : null;
                    return folder != null
                        ? folder.Id == objectId || (isFolder ? (object)folder.FindSubfolder(objectId) : folder.FindDocument(objectId)) != null
                        : document != null && !isFolder && document.Id == objectId;
                }
                catch (InvalidOperationException)
                {
                    // An in-process storage that holds no object yet (an in-memory service's) encloses nothing.
                    return false;
                }
            }
        }

        public IDocument GetLocalContextDocument()
        {
            // Null when the service in use is not an ILocalSdkService.
            return localSdkService?.GetLocalContextDocument();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "reportingSystemCallModeScope", Justification = "StyleCop does not work with predicates.")]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                SafeCall(() =>
                {
                    if (reportingSystemCallModeScope != null)
                    {
                        reportingSystemCallModeScope.Dispose();
                        reportingSystemCallModeScope = null;
                    }
                    if (documentApi != null)
                    {
                        // Local changes end before the cache scope and the service are torn down.
                        if (localSdkService != null)
                        {
                            localSdkService.EndLocalChanges();
                        }
                        // Must run before documentApi is disposed and set to null, because
                        // EndHybridCacheScope reaches the cache scope through documentApi.
                        EndHybridCacheScope();
                        documentApi.Dispose();
                        documentApi = null;
                    }
                    // InitializeService sets at most one of documentApi and thinClientApi, so the
                    // cache scope is ended only once.
                    if (thinClientApi != null)
                    {
                        EndHybridCacheScope();
                        thinClientApi.Dispose();
                        thinClientApi = null;
                    }
                    // Runs last, so the outer context state is back after both services are gone.
                    // If an earlier step throws, SafeCall still restores it before rethrowing.
                    RestorePreviousState();
                });
            }
        }

        #endregion IDisposable Members

        private void CaptureState()
        {
            var context = CaptureContextData.Current;
            this.batchCacheHybridModeBefore = context.BatchCacheHybridMode;
            this.captureContextKeyBefore = context.ContextStorageKey;
            LogTool.LogDebug("ScopedCaptureApi.CaptureState() batchCacheHybridModeBefore={0}, captureContextKeyBefore={1}", this.batchCacheHybridModeBefore, this.captureContextKeyBefore);
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "very special case - must never happen")]
        private void InitializeService(CommonInfo commonInfo, bool createScope, bool thinClientServiceRequired, IRepository repository)
        {
            var context = CaptureContextData.Current;
            var batchId = context.BatchId;

            ConfigurationManager configManager = CaptureDsUtility.GetConfigurationManager();
            ContextData contextData = CaptureDsUtility.GetCurrentContextData();
            // Reporting is decided from CommonInfo on every initialization, before any service is
            // created.
            contextData.ReportingContext.ReportingEnabled = !commonInfo.ReportingDisabled;
            if (!string.IsNullOrEmpty(batchId))
            {
                // The earlier value saved in CaptureState is what ManageHybridCacheLifeScope
                // tests, so switching hybrid mode on here does not change that decision.
                context.BatchCacheHybridMode = true;
                // inside batch, we are managing our own cache scope, since the condition is to NOT use separate cache manager, but stick with the hybrid approach, working normally with the data layer objects
                ICacheLifeScopeControl cacheScopeControl;
                if (thinClientServiceRequired)
                {
                    thinClientApi = DocumentServicesFactory.GetThinClientService(contextData, batchId, configManager, true);
                    cacheScopeControl = ((IDocumentServicesBase)thinClientApi).GetSecondLevelCacheScope();
                }
                else
                {
                    documentApi = DocumentServicesFactory.GetSdkDocumentServiceBatch(contextData, batchId, configManager, true, null, commonInfo);
                    cacheScopeControl = documentApi.GetSecondLevelCacheScope();
                }
                // EndHybridCacheScope ends the cache scope only when it was begun here, so begin
                // and end always pair up.
                if (ManageHybridCacheLifeScope && cacheScopeControl != null)
                {
                    cacheScopeControl.BeginSecondLevelCacheScope();
                    hybridCacheScopeBegun = true;
                }
            }
            else if (createScope)
            {
                string productionDatabaseContextKey;
                if (repository != null && repository.IsInMemory())
                {
                    documentApi = DocumentServicesFactory.InitializeInMemorySdkDocumentService(contextData, commonInfo, configManager, out productionDatabaseContextKey);
                }
                else
                {
                    documentApi = DocumentServicesFactory.InitializeLocalSdkDocumentService(contextData, commonInfo, configManager, out productionDatabaseContextKey);
                }

                // useful to link to the external context db when not used within a batch
                context.ContextStorageKey = productionDatabaseContextKey;
            }
            else
            {
                // No batch and no local scope: the thin client service cannot be provided here.
                if (thinClientServiceRequired)
                {
                    throw new ApplicationException(ErrorStrings.GetErrorString(ErrorCode.ThinClientServiceRequiresBatch));
                }
                documentApi = CaptureDsUtility.GetSdkDocumentServices(commonInfo, false);
            }
            // Reached when a factory returned null. A scope without any service is never handed
            // out.
            if (documentApi == null && thinClientApi == null)
            {
                throw new ApplicationException(ErrorStrings.GetErrorString(ErrorCode.CaptureDocumentServiceNotInitialized));
            }
            // Null when documentApi is not an ILocalSdkService, including the thin client path
            // where documentApi stays null.
            localSdkService = documentApi as ILocalSdkService;
        }

        /// <summary>
        /// Wraps initialization and disposal. On any exception the cache scope is ended, the
        /// services and reporting scope are released and the previous context state restored,
        /// then the original exception is rethrown with its stack intact.
        /// </summary>
        private void SafeCall(Action theCall)
        {
            try
            {
                theCall();
            }
            catch (System.Exception e)
            {
                try
                {
                    LogTool.LogExceptionError(e, "CaptureState.SafeCall got exception");
                    EndHybridCacheScope();
                }
                finally
                {
                    // In finally so the context state is restored even if logging or ending the
                    // cache scope throws.
                    try
                    {
                        ReleaseOnFailure();
                    }
                    finally
                    {
                        RestorePreviousState();
                    }
                }
                throw;
            }
        }

        private void ReleaseOnFailure()
        {
            try
            {
                localSdkService = null;
                if (documentApi != null)
                {
                    documentApi.Dispose();
                    documentApi = null;
                }
                if (thinClientApi != null)
                {
                    thinClientApi.Dispose();
                    thinClientApi = null;
                }
            }
            finally
            {
                if (reportingSystemCallModeScope != null)
                {
                    reportingSystemCallModeScope.Dispose();
                    reportingSystemCallModeScope = null;
                }
            }
        }

        private void RestorePreviousState()
        {
            var context = CaptureContextData.Current;
            context.ContextStorageKey = captureContextKeyBefore;
            context.BatchCacheHybridMode = batchCacheHybridModeBefore;
            LogTool.LogDebug("ScopedCaptureApi.RestorePreviousState() context.BatchCacheHybridMode = {0}", batchCacheHybridModeBefore);
        }

        /// <summary>
        /// Safe to call more than once: the cache scope is ended only once and only if it was
        /// begun here. Both Dispose and SafeCall's failure path call it.
        /// </summary>
        private void EndHybridCacheScope()
        {
            if (ManageHybridCacheLifeScope && hybridCacheScopeBegun)
            {
                hybridCacheScopeBegun = false;
                ICacheLifeScopeControl cacheScopeControl = null;
                // documentApi is checked first. At most one of the two services is set.
                if (documentApi != null)
                {
                    cacheScopeControl = documentApi.GetSecondLevelCacheScope();
                }
                else if (thinClientApi != null)
                {
                    cacheScopeControl = ((IDocumentServicesBase)thinClientApi).GetSecondLevelCacheScope();
                }

                if (cacheScopeControl != null)
                {
                    cacheScopeControl.EndSecondLevelCacheScope();
                    LogTool.LogDebug("ScopedCaptureApi.EndHybridCacheScope() and EndSecondLevelCacheScope is done");
                }
                else
                {
                    LogTool.LogDebug("ScopedCaptureApi.EndHybridCacheScope() is done, but EndSecondLevelCacheScope isn't available");
                }
            }
            else
            {
                LogTool.LogDebug("ScopedCaptureApi.EndHybridCacheScope() for non managed scope");
            }
        }
    }
}
