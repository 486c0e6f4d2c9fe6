/*
 * Installs one error handler on each channel dispatcher of the host. Each handler shares a single
 * converter, created from the ExceptionToFaultConverter type, and turns any exception that is not
 * already a FaultException into a FaultException<T> carrying the converter's detail. With
 * EnforceFaultContract set, a detail is used only if its type appears in some fault contract of
 * any endpoint's operations. Otherwise, or when the converter returns null, the host's default
 * fault is left in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Galtarix.CEBPM.ProcessingService.Interfaces.ErrorHandling
{
    /// <summary>
    /// Service behavior that turns the exceptions of the service's operations into typed faults,
    /// through the <see cref="IExceptionToFaultConverter"/> named by <see cref="ExceptionToFaultConverter"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ErrorHandlingBehaviorAttribute : Attribute, IServiceBehavior
    {
        /// <summary>
        /// When true, a fault is typed only where an operation of the contract declares its detail
        /// type in a fault contract.
        /// </summary>
        public bool EnforceFaultContract { get; set; }

        /// <summary>The type of the <see cref="IExceptionToFaultConverter"/>.</summary>
        public Type ExceptionToFaultConverter { get; set; }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // ExceptionToFaultConverter must name a type with a public parameterless constructor
            // that implements IExceptionToFaultConverter, or applying the behavior throws.
            var converter = (IExceptionToFaultConverter)Activator.CreateInstance(ExceptionToFaultConverter);
            // The detail types of all operations on all endpoints are pooled, so a type declared
            // by any one operation passes the check for every operation.
            var declaredFaults = serviceDescription.Endpoints
                .SelectMany(endpoint => endpoint.Contract.Operations)
                .SelectMany(operation => operation.Faults)
                .Select(fault => fault.DetailType)
                .ToList();

            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                // Null switches the declared-type check off in ProvideFault.
                dispatcher.ErrorHandlers.Add(new ErrorHandler(converter, EnforceFaultContract ? declaredFaults : null));
            }
        }

        private sealed class ErrorHandler : IErrorHandler
        {
            private readonly IExceptionToFaultConverter _converter;
            private readonly System.Collections.Generic.List<Type> _declaredFaults;

            public ErrorHandler(IExceptionToFaultConverter converter, System.Collections.Generic.List<Type> declaredFaults)
            {
                _converter = converter;
                _declaredFaults = declaredFaults;
            }

            public bool HandleError(Exception error)
            {
                // Returning false marks no error as handled; this handler only shapes the fault.
                return false;
            }

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                // A FaultException already carries its own fault, so it is sent unchanged.
                if (error is FaultException)
                    return;

                var detail = _converter.ConvertExceptionToFaultDetail(error);
                // Returning here keeps the fault message the host built by default.
                if (detail == null || (_declaredFaults != null && !_declaredFaults.Contains(detail.GetType())))
                    return;

                // For example, a ProcessingServiceFault detail yields a
                // FaultException<ProcessingServiceFault> whose reason is the exception's message.
                var faultException = (FaultException)Activator.CreateInstance(
                    typeof(FaultException<>).MakeGenericType(detail.GetType()), detail, new FaultReason(error.Message));
                fault = Message.CreateMessage(version, faultException.CreateMessageFault(), faultException.Action);
            }
        }
    }
}
