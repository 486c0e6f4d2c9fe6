using System;
using System.Diagnostics.CodeAnalysis;
using Galtarix.TaldeRo.DocumentServices.Api;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// For in memory calls to capture sdk to document service with ISdkService.
    /// </summary>
    public class DocumentServiceInMemoryScope : IDisposable
    {
        private readonly ISdkService sdkService;
        private readonly IDocumentServicesInMemory documentServicesInMemory;
        private readonly string initialContextKey;

        public DocumentServiceInMemoryScope(string sessionId)
        {
            // create context info
            var contextInfo = CaptureDsUtility.BuildContextInfo(sessionId, new Model.Capture.CommonInfo(), null, validateLogonState: true);

            // Read before the in-memory service is initialized, so Dispose puts back the context
            // key that was current when the scope opened.
            this.initialContextKey = Common.CaptureContext.CaptureContextData.Current.ContextStorageKey;
            this.sdkService = CaptureDsUtility.InitializeInMemorySdkDocumentService(contextInfo);
            // Both properties return this same object; the cast throws InvalidCastException if the
            // returned service does not implement IDocumentServicesInMemory.
            this.documentServicesInMemory = (IDocumentServicesInMemory)this.sdkService;
        }

        /// <summary>
        /// Accesses ISdkService
        /// </summary>
        public ISdkService SdkService
        {
            get
            {
                return this.sdkService;
            }
        }

        /// <summary>
        /// Accesses IDocumentServicesInMemory
        /// </summary>
        public IDocumentServicesInMemory DocumentServicesInMemory
        {
            get
            {
                return this.documentServicesInMemory;
            }
        }

        /// <summary>
        /// Disposes itself.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public void Dispose()
        {
            // Dispose the managed and unmanaged resources.
            this.Dispose(true);

            // Tell the .NET Framework's garbage collector not to call the finalizer for this object.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.sdkService.Dispose();
                // Resets the key to the constructor's value, overwriting any change made while the
                // scope was open.
                Common.CaptureContext.CaptureContextData.Current.ContextStorageKey = this.initialContextKey;
            }
        }
    }
}
