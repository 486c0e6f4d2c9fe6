/*
 * Sets the current capture context's reporting system-change mode for the lifetime of a using
 * block and puts back the earlier value on disposal. The service overloads also override a thin
 * client's or document services' context with the current capture context data, and dispose that
 * override scope along with the mode.
 */
using DalsaTix.Common.CaptureContext;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Context;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Capture
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Scope class")]
    public class ReportingCallModeScope : IDisposable
    {
        private readonly bool previousReportingCallMode;
        private readonly TemporaryContextScope tempContextScope;

        public ReportingCallModeScope(bool isSystemCallMode)
        {
            // Saved before the assignment so Dispose can put it back; nested scopes restore
            // correctly only when inner ones are disposed first.
            this.previousReportingCallMode = CaptureContextData.Current.ReportingSystemChangeMode;           
            CaptureContextData.Current.ReportingSystemChangeMode = isSystemCallMode;
        }

        public ReportingCallModeScope(bool isSystemCallMode, IThinClientService thinClientService )
            :this (isSystemCallMode)
        {
            // A null service skips the override, leaving tempContextScope null, which Dispose
            // checks for.
            if (thinClientService != null)
            {
                this.tempContextScope = thinClientService.OverrideContext(CaptureDsUtility.GetCurrentContextData());
            }
        }

        public ReportingCallModeScope(bool isSystemCallMode, IDocumentServicesBase documentServices)
            : this(isSystemCallMode)
        {
            if (documentServices != null)
            {
                this.tempContextScope = documentServices.OverrideContext(CaptureDsUtility.GetCurrentContextData());
            }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Work happens only when disposing is true; with no finalizer, the false path does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The mode is restored even when no context override was taken.
                CaptureContextData.Current.ReportingSystemChangeMode = this.previousReportingCallMode;

                if (this.tempContextScope != null)
                {
                    this.tempContextScope.Dispose();
                }
            }
        }
    }
}
