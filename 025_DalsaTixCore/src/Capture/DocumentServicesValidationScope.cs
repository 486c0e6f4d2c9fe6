/*
 * Sets up a document service for the current capture context and opens local changes over a
 * document, a folder or an object id, then ends those changes and disposes the service on Dispose.
 * Each constructor first records the batch in-memory mode and the capture storage key, then runs
 * its setup through SafeCall, which restores both recorded values and rethrows if anything fails.
 * InitializeService chooses a batch service when a batch id exists, and otherwise an in-memory or
 * local service whose key it stores in the tenant settings.
 */
using DalsaTix.Common;
using DalsaTix.Integration.Common.Utilities;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using DocumentServicesFactory = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Way of initializing document service in the scope of internal operations
    /// </summary>
    internal class DocumentServicesValidationScope : IDisposable
    {
        public DocumentServicesValidationScope(CommonInfo commonInfo, IRepository dataLayerRepository, IDocument dataLayerDocument)
        {
            // State is recorded before SafeCall runs, so a failure restores the values that held
            // before this scope changed them.
            CaptureState();
            SafeCall(() =>
            {
                InitializeService(commonInfo, dataLayerRepository);
                if (localSdkService != null)
                {
                    try
                    {
                        localSdkService.BeginLocalChangesOverData(dataLayerRepository, dataLayerDocument);
                    }
                    catch (System.Exception)
                    {
                        // The constructor is about to throw, so a using block never reaches
                        // Dispose; the service is released here instead, and SafeCall then
                        // restores the recorded state.
                        sdkService.Dispose();
                        sdkService = null;
                        throw;
                    }
                }
            });
        }

        public DocumentServicesValidationScope(CommonInfo commonInfo, IRepository dataLayerRepository, IFolder dataLayerFolder)
        {
            CaptureState();
            SafeCall(() =>
            {
                InitializeService(commonInfo, dataLayerRepository);
                if (localSdkService != null)
                {
                    try
                    {
                        localSdkService.BeginLocalChangesOverData(dataLayerRepository, dataLayerFolder);
                    }
                    catch (System.Exception)
                    {
                        sdkService.Dispose();
                        sdkService = null;
                        throw;
                    }
                }
            });
        }

        public DocumentServicesValidationScope(CommonInfo commonInfo, string objectId, bool isFolder)
        {
            CaptureState();
            SafeCall(() =>
            {
                // With no repository, InitializeService cannot take the in-memory branch, so
                // without a batch id this always gets a local service.
                InitializeService(commonInfo, null);
                if (localSdkService != null)
                {
                    try
                    {
                        localSdkService.BeginLocalChangesOverData(objectId, isFolder);
                    }
                    catch (System.Exception)
                    {
                        sdkService.Dispose();
                        sdkService = null;
                        throw;
                    }
                    // This is set only after local changes began successfully on a service that
                    // implements ILocalSdkService.
                    objectOwned = true;
                }
            });
        }

        /// <summary>
        /// True only for a scope built from an object id whose local changes began.
        /// </summary>
        public bool ObjectOwned
        {
            get { return objectOwned; }
        }

        public ISdkService SdkService
        {
            get { return sdkService; }
        }

        public ILocalSdkService LocalSdkService
        {
            get { return localSdkService; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is false, nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // If ending changes or disposing throws, SafeCall restores the recorded mode and
                // key before rethrowing.
                SafeCall((() =>
                {
                    // Clearing sdkService below makes a second Dispose skip both EndLocalChanges
                    // and the service dispose, even though localSdkService stays set.
                    if (sdkService != null)
                    {
                        if (localSdkService != null)
                        {
                            localSdkService.EndLocalChanges();
                        }
                        sdkService.Dispose();
                        sdkService = null;
                    }
                }
                ));
            }
        }

        private void CaptureState()
        {
            batchInMemoryModeBefore = WebRequestHelper.GetBatchInMemoryCacheMode();
            captureContextKeyBefore = TenantWorkerSettings.CaptureDataContextStorageKey;
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "very special case - must never happen")]
        private void InitializeService(CommonInfo commonInfo, IRepository repository)
        {
            string batchId = WebRequestHelper.GetBatchId();
            // A non-empty batch id, such as one read from the current request, selects the batch
            // service and switches batch in-memory mode on first, so the mode read back on the
            // next line is true.
            if (!string.IsNullOrEmpty(batchId))
            {
                WebRequestHelper.SetBatchInMemoryMode(true);

                sdkService = DocumentServicesFactory.GetSdkDocumentServiceBatch(batchId, CaptureDsUtility.GetConfigurationManager(), WebRequestHelper.GetBatchInMemoryCacheMode(),null,commonInfo);
            }
            else
            {
                string key;
                // A repository for which IsInMemory() returns true gets an in-memory service; a
                // null or other repository gets a local one, and either branch outputs the storage
                // key.
                if (repository != null && repository.IsInMemory())
                {
                    sdkService = DocumentServicesFactory.InitializeInMemorySdkDocumentService(commonInfo, CaptureDsUtility.GetConfigurationManager(), out key);
                }
                else
                {
                    sdkService = DocumentServicesFactory.InitializeLocalSdkDocumentService(commonInfo, CaptureDsUtility.GetConfigurationManager(), out key);
                }
                TenantWorkerSettings.CaptureDataContextStorageKey = key;
            }
            // Both the batch and non-batch paths can leave sdkService null; the exception then
            // passes through SafeCall, which restores the recorded state.
            if (sdkService == null)
            {
                throw new ApplicationException("Couldn't initialize local context");
            }
            // The cast yields null when the service lacks the local interface; constructors then
            // skip beginning changes and Dispose skips ending them.
            localSdkService = sdkService as ILocalSdkService;
        }

        private void SafeCall(Action theCall)
        {
            try
            {
                theCall();
            }
            catch (System.Exception)
            {
                // The key is restored even on the batch path, which never changed it, so restoring
                // it there has no effect.
                TenantWorkerSettings.CaptureDataContextStorageKey = captureContextKeyBefore;
                WebRequestHelper.SetBatchInMemoryMode(batchInMemoryModeBefore);
                throw;
            }
        }

        /// <summary>
        /// Values recorded by CaptureState and used only by SafeCall to undo changes after a
        /// failure.
        /// </summary>
        private bool batchInMemoryModeBefore;
        private string captureContextKeyBefore;
        private bool objectOwned;
        
        private ILocalSdkService localSdkService;
        private ISdkService sdkService;
    }
}
