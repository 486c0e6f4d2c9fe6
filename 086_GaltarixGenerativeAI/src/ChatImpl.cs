/*
 * Hosts the chat operations behind IChatService, passing completion and narrative-text requests on
 * to the Completions code. The service attributes make one shared instance serve every call and
 * process calls one at a time. Exceptions are turned into ServiceFault details by the nested
 * converter. ExitProcess signals the wait handle given by the hosting process, which lets that
 * process shut the service down.
 */
using System;
using System.Threading;
using System.ServiceModel;

using Galtarix.GenerativeAI.Completions;
using Galtarix.GenerativeAI.Interfaces;
using Galtarix.GenerativeAI.Interfaces.Dtos;
using Galtarix.GenerativeAI.Interfaces.ErrorHandling;

namespace Galtarix.GenerativeAI
{
    /// <summary>
    /// Implementation of the WCF service.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, IncludeExceptionDetailInFaults = true, InstanceContextMode = InstanceContextMode.Single)]
    [ErrorHandlingBehavior(EnforceFaultContract = false, ExceptionToFaultConverter = typeof(ServiceFaultProvider))]
    class ChatImpl : IChatService
    {
        /// <summary>
        /// Owned and disposed by whoever created it; this class only sets it.
        /// </summary>
        readonly EventWaitHandle _forceProcessQuit;

        public ChatImpl(EventWaitHandle waitProcessExit)
        {
            _forceProcessQuit = waitProcessExit;
        }

        public void ExitProcess()
        {
            _forceProcessQuit.Set();
        }

        public CompletionsResult RunCompletion(byte[][] imageData, TextRegion[][] regions, KeyValuePair[][] pairs, FieldDefinition[] definitions, Configuration configuration)
        {
            // A provider is built anew on each call from the request's own configuration, so
            // separate requests can use different providers.
            var openaiProvider = new ProviderFactory().Create(configuration.Provider);
            return Completions.Completions.Run(openaiProvider, imageData, regions, pairs, definitions, configuration);
        }

        public string GetNarrativeText(byte[][] imageData, TextRegion[][] regions, KeyValuePair[][] pairs)
        {
            // Unlike RunCompletion, this needs no provider or configuration.
            return Completions.Completions.GetNarrativeText(imageData, regions, pairs);
        }

        #region ServiceFaultProvider

        protected class ServiceFaultProvider : IExceptionToFaultConverter
        {
            public object ConvertExceptionToFaultDetail(Exception exception)
            {
                return new ServiceFault(exception);
            }
        }
        #endregion
    }
}
