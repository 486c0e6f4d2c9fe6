/*
 * Shuts down WCF clients or channels and shapes the faults a WCF service sends.
 * CloseOrAbortServiceChannel tries a graceful Close and falls back to AbortServiceChannel whenever
 * Close is skipped or fails. ProvideFault strips stack traces and inner exceptions from typed
 * custom faults and replaces dispatcher faults with an XML body and HTTP 500.
 * WcfExceptionHandlerServiceBehavior installs a new handler on an endpoint's channel dispatcher,
 * and the extension element lets configuration add that behavior.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Agility.Common.Validation;
using System.ServiceModel.Dispatcher;
using DalsaTix.Common.Logging;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Common.ErrorHandling
{
    [SecuritySafeCritical]
    public class WcfExceptionHandler : IErrorHandler
    {
        /// <summary>
        /// Accepts any object exposing Abort(), bound at run time; a null argument does nothing,
        /// and an exception from Abort is logged at Information level and swallowed, so it does not
        /// reach the caller.
        /// </summary>
        [SecuritySafeCritical]
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception not needed" )]
        public static void AbortServiceChannel(dynamic communicationMedium)
        {            
            if (communicationMedium != null)
            {
                try
                {
                    communicationMedium.Abort();
                }
                catch (Exception exception)
                {
                    Logger.LogMessage(exception.Message, LogCategory.Information);
                }
            }
        }

        /// <summary>
        /// Close is attempted only when the object is neither null, Closed nor Faulted, and the
        /// flag is set only after Close returns. The finally block therefore aborts when the state
        /// was Faulted or when Close threw; a caught CommunicationException or TimeoutException is
        /// logged, while any other exception still propagates after the abort.
        /// </summary>
        [SecuritySafeCritical]
        public static void CloseOrAbortServiceChannel(dynamic communicationMedium)
        {
            bool channelAborted = false;

            if (communicationMedium == null || communicationMedium.State == CommunicationState.Closed)
            {
                return;
            }

            try
            {
                if (communicationMedium.State != CommunicationState.Faulted)
                {
                    communicationMedium.Close();
                    channelAborted = true;
                }
            }
            catch (CommunicationException exception)
            {
                Logger.LogMessage(exception.Message, LogCategory.Information);
            }
            catch(System.TimeoutException exception)
            {
                Logger.LogMessage(exception.Message, LogCategory.Information);
            }
            finally
            {
                if (!channelAborted)
                {
                    //in an exception scenario, we also want to abort the channel in addition to closing in the above block because closing can also throw a TimeoutException
                    AbortServiceChannel(communicationMedium);
                }
            }            
        }

        public bool HandleError(Exception error)
        {
            return false;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            ArgumentValidator.ValidateForNotNull("error", error);

            if (error is FaultException)
            {
                var typedFaultException = error as FaultException<CustomExceptionDetail>;
                // For a FaultException<CustomExceptionDetail>, the nested ExceptionDetail loses
                // its stack trace and inner exception (a null Detail is skipped). A new fault with
                // the same detail, message and code then replaces the outgoing message under the
                // original action. Other FaultExceptions leave fault as WCF built it.
                if (typedFaultException != null)
                {
                    if (typedFaultException.Detail != null)
                    {
                        ClearSensitiveData(typedFaultException.Detail.ExceptionDetail);
                    }
                    var messageFault = new FaultException<CustomExceptionDetail>(typedFaultException.Detail, error.Message, typedFaultException.Code).CreateMessageFault();
                    fault = Message.CreateMessage(version, messageFault, typedFaultException.Action);
                }
            }

            // This check does not depend on the one above and runs for every error. A
            // NetDispatcherFaultException, matched by full type name ignoring case, is logged, and
            // its reply becomes a WcfExceptionDetail under the WcfMissingTransaction code, written
            // as XML by DataContractSerializer with status 500.
            if (string.Equals(error.GetType().FullName, "System.ServiceModel.Dispatcher.NetDispatcherFaultException", StringComparison.OrdinalIgnoreCase))
            {
                ExceptionHandler.LogException(error);

                var internalServerError = new WcfExceptionDetail(ExceptionHandler.CreateSystemException(ErrorCode.WcfMissingTransaction), ((int)ErrorCode.WcfMissingTransaction).ToString(CultureInfo.InvariantCulture));
                fault = Message.CreateMessage(version, string.Empty, internalServerError, new System.Runtime.Serialization.DataContractSerializer(typeof(WcfExceptionDetail)));
                var bodyFormatMessageProperty = new WebBodyFormatMessageProperty(WebContentFormat.Xml);
                fault.Properties.Add(WebBodyFormatMessageProperty.Name, bodyFormatMessageProperty);
                var responseMessageProperty = new HttpResponseMessageProperty();
                responseMessageProperty.StatusCode = System.Net.HttpStatusCode.InternalServerError;
                responseMessageProperty.StatusDescription = System.Net.HttpStatusCode.InternalServerError.ToString();
                fault.Properties.Add(HttpResponseMessageProperty.Name, responseMessageProperty);
            }
        }

        /// <summary>
        /// A null detail is skipped. Only the top level is touched, but setting InnerException to
        /// null drops the whole nested chain at once.
        /// </summary>
        private void ClearSensitiveData(ExceptionDetail detail)
        {
            if(detail != null)
            {
                detail.StackTrace = null;
                detail.InnerException = null;
	        }
        }
    }

    /// <summary>
    /// Endpoint behavior whose only work is in ApplyDispatchBehavior; the other three members are
    /// empty.
    /// </summary>
    public sealed class WcfExceptionHandlerServiceBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.EndpointDispatcher endpointDispatcher)
        {
            if (endpoint == null || endpointDispatcher == null || endpointDispatcher.ChannelDispatcher == null)
            {
                return;
            }

            // Any missing endpoint or dispatcher skips this silently. Each call adds a new handler
            // alongside those already in ErrorHandlers.
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new WcfExceptionHandler());
        }

        public void Validate(System.ServiceModel.Description.ServiceEndpoint endpoint)
        {
        }
    }

    /// <summary>
    /// Lets WCF configuration add WcfExceptionHandlerServiceBehavior by name; CreateBehavior
    /// returns a new instance on each call.
    /// </summary>
    public class WcfExceptionHandlerExtensionElement : System.ServiceModel.Configuration.BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(WcfExceptionHandlerServiceBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new WcfExceptionHandlerServiceBehavior();
        }
    }
}
