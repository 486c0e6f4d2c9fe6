/*
 * Installs a WCF error handler on each channel dispatcher of the service host, so that an
 * exception thrown by an operation reaches the client as a typed fault. The attribute goes on the
 * service class. When the host opens, ApplyDispatchBehavior creates one converter from the
 * configured type and collects the fault detail types declared by the operations of all endpoints.
 * Each handler asks that converter for a detail object. When EnforceFaultContract is set, the
 * handler sends the detail only if its type is among the declared ones; otherwise it leaves the
 * fault WCF built unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Galtarix.GenerativeAI.Interfaces.ErrorHandling
{
    /// <summary>
    /// Turns an exception into the detail of the fault sent to the caller.
    /// </summary>
    public interface IExceptionToFaultConverter
    {
        object ConvertExceptionToFaultDetail(Exception exception);
    }

    /// <summary>
    /// The fault detail of a failed call.
    /// </summary>
    [DataContract]
    public class ServiceFault
    {
        /// <summary>
        /// The exception must not be null, because its Message is read right away.
        /// </summary>
        public ServiceFault(Exception exception)
        {
            Message = exception.Message;
        }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// Sends exceptions of the service as typed faults, with the detail that the converter makes.
    /// With <see cref="EnforceFaultContract"/> only details that the contract declares are sent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ErrorHandlingBehaviorAttribute : Attribute, IServiceBehavior
    {
        public bool EnforceFaultContract { get; set; }

        public Type ExceptionToFaultConverter { get; set; }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // Passing true lets the converter type have a non-public parameterless constructor. A
            // null ExceptionToFaultConverter makes CreateInstance throw, so the host fails to
            // open. One converter instance is shared by the handlers of all dispatchers.
            var converter = (IExceptionToFaultConverter)Activator.CreateInstance(ExceptionToFaultConverter, true);
            // Declared detail types are pooled across every operation of every endpoint, so a
            // detail declared by any operation passes, not only one declared by the operation that
            // failed.
            var declaredFaults = serviceDescription.Endpoints.SelectMany(e => e.Contract.Operations).SelectMany(o => o.Faults).Select(f => f.DetailType).ToList();
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                // The lambda reads EnforceFaultContract each time a fault is made. With it off,
                // every detail type passes the check.
                dispatcher.ErrorHandlers.Add(new ErrorHandler(converter, detailType => !EnforceFaultContract || declaredFaults.Contains(detailType)));
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        private class ErrorHandler : IErrorHandler
        {
            private readonly IExceptionToFaultConverter _converter;
            private readonly Func<Type, bool> _mayBeSent;

            public ErrorHandler(IExceptionToFaultConverter converter, Func<Type, bool> mayBeSent)
            {
                _converter = converter;
                _mayBeSent = mayBeSent;
            }

            public bool HandleError(Exception error)
            {
                // Returning true keeps WCF from aborting the session and instance context after
                // the error. Nothing is logged here.
                return true;
            }

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                // A FaultException the operation threw already carries the fault the operation
                // chose, so it passes through unchanged.
                if (error is FaultException)
                {
                    return;
                }

                var detail = _converter.ConvertExceptionToFaultDetail(error);
                // No detail, or a detail type the filter rejects, leaves the fault that WCF
                // prepared.
                if (detail == null || !_mayBeSent(detail.GetType()))
                {
                    return;
                }

                // FaultException<T> is built by reflection because T is known only at run time.
                // For example, a ServiceFault detail gives FaultException<ServiceFault>, with the
                // exception message as its reason.
                var faultException = (FaultException)Activator.CreateInstance(typeof(FaultException<>).MakeGenericType(detail.GetType()), detail, new FaultReason(error.Message));
                // Replacing the ref message is what makes WCF send this fault instead of its
                // default one.
                fault = Message.CreateMessage(version, faultException.CreateMessageFault(), faultException.Action);
            }
        }
    }
}
