using DalsaTix.Common.CaptureContext;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Invokes validation manager under special mode and soporting stack ensure generic states invocations
    /// </summary>
    internal class ValidationModeScope : IDisposable
    {
        /// <summary>
        /// BatchCacheHybridMode previous state
        /// </summary>
        private readonly bool previousBatchCacheHybridMode;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ValidationModeScope()
        {
            // The prior value is saved, not assumed false, so nested scopes restore correctly when
            // disposed in reverse order.
            previousBatchCacheHybridMode = CaptureContextData.Current.BatchCacheHybridMode;
            CaptureContextData.Current.BatchCacheHybridMode = true;
        }

        /// <summary>
        /// Finalize stack explicitly
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalize stack explicitly
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "reportingSystemCallModeScope", Justification = "StyleCop does not work with predicates.")]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The value is written to whatever context Current returns at dispose time, so
                // disposal should happen on the same context the scope was created under.
                CaptureContextData.Current.BatchCacheHybridMode = previousBatchCacheHybridMode;
            }
        }
    }
}
