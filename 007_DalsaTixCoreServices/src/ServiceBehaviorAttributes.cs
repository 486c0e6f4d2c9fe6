/*
 * Provides WCF service behaviours that are applied as attributes on a service class, plus a shared
 * contract namespace constant. The base behaviour installs one parameter inspector on every
 * dispatch operation of every endpoint, but only when a subclass supplies one. Its other
 * IServiceBehavior members do nothing unless overridden. The subclasses do four jobs: log errors
 * through a handler on each channel dispatcher, attach a sessionId check only to operations that
 * have such a parameter, refuse to open a host whose contract operations lack fault contracts, and
 * time calls by passing a stopwatch through the inspector's correlation state.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using DalsaTix.Core.Model;

    /// <summary>
    /// Names shared by the core service implementations.
    /// </summary>
    public static class CommonDefinitions
    {
        /// <summary>The namespace of the core service contracts.</summary>
        public const string CoreServicesContractsNamespace = CoreNamespace.CoreDataContractNamespace;
    }

    /// <summary>
    /// Base of the service behaviours below: applies a parameter inspector to every operation, or
    /// an error handler to every channel dispatcher.
    /// </summary>
    public abstract class CoreServiceBehaviorAttribute : Attribute, IServiceBehavior
    {
        /// <summary>
        /// Left empty so that these behaviours add no binding parameters; it is virtual so that a
        /// subclass can add some.
        /// </summary>
        public virtual void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// One inspector instance from CreateParameterInspector is shared by every operation on
        /// every endpoint, so it must keep no per-call data in fields; per-call data has to travel
        /// through the value BeforeCall returns.
        /// </summary>
        public virtual void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            IParameterInspector inspector = this.CreateParameterInspector();
            // A subclass that does not override CreateParameterInspector gets null here, and the
            // method then changes nothing on the host.
            if (inspector == null)
            {
                return;
            }

            // ChannelDispatchers holds ChannelDispatcherBase items, and OfType keeps only the
            // ChannelDispatcher ones, which expose Endpoints.
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>())
            {
                foreach (EndpointDispatcher endpoint in channelDispatcher.Endpoints)
                {
                    foreach (DispatchOperation operation in endpoint.DispatchRuntime.Operations)
                    {
                        operation.ParameterInspectors.Add(inspector);
                    }
                }
            }
        }

        public virtual void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        /// <summary>
        /// The default null means no inspector is installed; an override returns the inspector that
        /// ApplyDispatchBehavior adds everywhere.
        /// </summary>
        protected virtual IParameterInspector CreateParameterInspector()
        {
            return null;
        }
    }

    /// <summary>
    /// Logs every exception that leaves an operation of the service.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ErrorLoggingBehaviorAttribute : CoreServiceBehaviorAttribute
    {
        /// <summary>
        /// Overrides the base without calling it, so no parameter inspector is installed. Each
        /// channel dispatcher gets its own handler, which carries the service description's name
        /// for the log entries.
        /// </summary>
        public override void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>())
            {
                channelDispatcher.ErrorHandlers.Add(new ErrorLoggingHandler(serviceDescription.Name));
            }
        }

        private sealed class ErrorLoggingHandler : IErrorHandler
        {
            private readonly string serviceName;

            public ErrorLoggingHandler(string serviceName)
            {
                this.serviceName = serviceName;
            }

            /// <summary>
            /// Returning false leaves WCF's own handling of the error in place; this handler only
            /// logs.
            /// </summary>
            public bool HandleError(Exception error)
            {
                DalsaTix.Common.Logging.Logger.LogErrorMessage(this.serviceName, error);
                return false;
            }

            /// <summary>
            /// Empty, so the fault message that WCF or another handler prepared passes on
            /// unchanged.
            /// </summary>
            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
            }
        }
    }

    /// <summary>
    /// Refuses a call whose sessionId argument is empty, before the operation runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SessionIdParameterInspector : CoreServiceBehaviorAttribute
    {
        /// <summary>
        /// Works on the service description rather than on the dispatchers. For each operation of
        /// each endpoint it looks in the request message for a body part named sessionId, ignoring
        /// case. Only where such a part is found does it add an operation behaviour carrying that
        /// part's index, so operations without the parameter are never checked.
        /// </summary>
        public override void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ServiceEndpoint endpoint in serviceDescription.Endpoints)
            {
                foreach (OperationDescription operation in endpoint.Contract.Operations)
                {
                    // Messages[0] is the operation's request message, and its body parts are the
                    // input parameters.
                    MessagePartDescriptionCollection parts = operation.Messages[0].Body.Parts;
                    MessagePartDescription sessionPart = parts.FirstOrDefault(part => string.Equals(part.Name, "sessionId", StringComparison.OrdinalIgnoreCase));
                    if (sessionPart != null)
                    {
                        operation.Behaviors.Add(new SessionIdOperationBehavior(sessionPart.Index));
                    }
                }
            }
        }

        private sealed class SessionIdOperationBehavior : IOperationBehavior, IParameterInspector
        {
            private readonly int sessionIdIndex;

            public SessionIdOperationBehavior(int sessionIdIndex)
            {
                this.sessionIdIndex = sessionIdIndex;
            }

            public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
            {
            }

            /// <summary>
            /// Registers this same object as the dispatch operation's inspector, so the sessionId
            /// argument is checked before each call.
            /// </summary>
            public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
            {
                dispatchOperation.ParameterInspectors.Add(this);
            }

            public void Validate(OperationDescription operationDescription)
            {
            }

            public object BeforeCall(string operationName, object[] inputs)
            {
                // The stored part index is used as the position in inputs. An index past the end
                // of inputs skips the check, and a null or empty string value fails it.
                if (inputs != null && this.sessionIdIndex < inputs.Length && string.IsNullOrEmpty(inputs[this.sessionIdIndex] as string))
                {
                    // The ArgumentNullException is turned into a fault, so the operation itself
                    // never runs.
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(new ArgumentNullException("sessionId"), true);
                }

                // No correlation state is returned, because AfterCall does nothing with it.
                return null;
            }

            public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
            }
        }
    }

    /// <summary>
    /// Checks when the host opens that every operation of the service's contracts declares a fault
    /// contract, so that the faults the operations throw reach the client typed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceValidationBehavior : CoreServiceBehaviorAttribute
    {
        /// <summary>
        /// Skips system endpoints. Only the first operation without a declared fault in each
        /// endpoint's contract is reported, and the exception stops the host from opening, with a
        /// message such as Operation IOrders.Place of service OrderService declares no fault
        /// contract.
        /// </summary>
        public override void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ServiceEndpoint endpoint in serviceDescription.Endpoints.Where(endpoint => !endpoint.IsSystemEndpoint))
            {
                OperationDescription operation = endpoint.Contract.Operations.FirstOrDefault(item => item.Faults.Count == 0);
                if (operation != null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Operation {0}.{1} of service {2} declares no fault contract.", endpoint.Contract.Name, operation.Name, serviceDescription.Name));
                }
            }
        }
    }

    /// <summary>
    /// Logs how long each operation of the service took.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProductivityMeterServiceBehaviorAttribute : CoreServiceBehaviorAttribute
    {
        /// <summary>
        /// Each ApplyDispatchBehavior call creates one meter that all operations share, which works
        /// because the meter keeps no fields.
        /// </summary>
        protected override IParameterInspector CreateParameterInspector()
        {
            return new ProductivityMeter();
        }

        private sealed class ProductivityMeter : IParameterInspector
        {
            public object BeforeCall(string operationName, object[] inputs)
            {
                // The started stopwatch is the correlation state, so each call carries its own
                // timer to AfterCall.
                return Stopwatch.StartNew();
            }

            public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
                // The cast relies on BeforeCall of this same inspector having produced the state.
                var stopwatch = (Stopwatch)correlationState;
                stopwatch.Stop();
                // Logged in the verbose category, for example Place took 42 ms.
                DalsaTix.Common.Logging.Logger.LogMessage(string.Format(CultureInfo.InvariantCulture, "{0} took {1} ms", operationName, stopwatch.ElapsedMilliseconds), DalsaTix.Common.Logging.LogCategory.Verbose);
            }
        }
    }
}
