/*
 * Turns exceptions from a WCF service into JSON replies with HTTP status 500. WCF calls
 * ProvideFault with the exception, and the method overwrites the outgoing fault message, choosing
 * the body by the kind of exception. A FaultException carrying CustomExceptionDetail keeps its
 * detail and fault code name, a dispatcher fault gets the JsonDeserializationFailed code, other
 * FaultExceptions get the GeneralException code, and a non-fault exception gets only an error
 * string. JsonErrorHandlerExtensionElement lets configuration attach
 * JsonErrorHandlerServiceBehavior by name.
 */
using System;
using System.Globalization;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Dispatcher;
using DalsaTix.Common.Configuration;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Common.ErrorHandling
{
    public class JsonErrorHandler : IErrorHandler
    {
        public bool HandleError(Exception error)
        {
            // Returning false leaves WCF's default error processing in place; this class only
            // shapes the reply.
            return false;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            if (error is FaultException)
            {
                // as yields null for a FaultException without CustomExceptionDetail, which then
                // takes the else branch.
                var typedFaultException = error as FaultException<CustomExceptionDetail>;
                JsonExceptionDetail jsonExceptionDetail;
                if (typedFaultException != null)
                {
                    jsonExceptionDetail = new JsonExceptionDetail(typedFaultException.Detail, typedFaultException.Code.Name);
                    // With UseGenericErrorMessages on, the message of the detail and of every
                    // inner detail is overwritten, so clients see no exception text.
                    if (ApplicationSettings.UseGenericErrorMessages)
                    {
                        ReplaceWithGenericErrorMessage(jsonExceptionDetail);
                    }
                }
                else 
                {                    
                    // Matched by full type name, ignoring case; the error is logged and the client
                    // gets a new system exception under the JsonDeserializationFailed code.
                    if (string.Equals(error.GetType().FullName, "System.ServiceModel.Dispatcher.NetDispatcherFaultException", StringComparison.OrdinalIgnoreCase))
                    {
                        ExceptionHandler.LogException(error);
                        jsonExceptionDetail = new JsonExceptionDetail(ExceptionHandler.CreateSystemException(ErrorCode.JsonDeserializationFailed), ((int)ErrorCode.JsonDeserializationFailed).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        jsonExceptionDetail = new JsonExceptionDetail(error, ((int)ErrorCode.GeneralException).ToString(CultureInfo.InvariantCulture));
                    }
                }

                var jsonFormatter = new DataContractJsonSerializerSettings();
                // Never stops DataContractJsonSerializer from adding a __type member to the body.
                jsonFormatter.EmitTypeInformation = EmitTypeInformation.Never;
                fault = Message.CreateMessage(version, string.Empty, jsonExceptionDetail, new DataContractJsonSerializer(typeof(JsonExceptionDetail), jsonFormatter));
                // The Json body format makes the WCF web encoder write this message as JSON rather
                // than XML.
                var bodyFormatMessageProperty = new WebBodyFormatMessageProperty(WebContentFormat.Json);
                fault.Properties.Add(WebBodyFormatMessageProperty.Name, bodyFormatMessageProperty);
                var responseMessageProperty = new HttpResponseMessageProperty();
                responseMessageProperty.StatusCode = HttpStatusCode.InternalServerError;
                responseMessageProperty.Headers.Add("Content-Type","application/json; charset=utf-8");
                responseMessageProperty.StatusDescription = HttpStatusCode.InternalServerError.ToString();
                fault.Properties.Add(HttpResponseMessageProperty.Name, responseMessageProperty);
            }
            else
            {                
                // Here the body is just the ServerSystemError text as a JSON string, with no
                // explicit Content-Type header, and the status description is the GeneralException
                // text.
                fault = Message.CreateMessage(version, string.Empty, ErrorStrings.GetErrorString(ErrorCode.ServerSystemError), new DataContractJsonSerializer(typeof(string)));
                var bodyFormatMessageProperty = new WebBodyFormatMessageProperty(WebContentFormat.Json);
                fault.Properties.Add(WebBodyFormatMessageProperty.Name, bodyFormatMessageProperty);
                var responseMessageProperty = new HttpResponseMessageProperty();
                responseMessageProperty.StatusCode = HttpStatusCode.InternalServerError;
                responseMessageProperty.StatusDescription = ErrorStrings.GetErrorString(ErrorCode.GeneralException);
                fault.Properties.Add(HttpResponseMessageProperty.Name, responseMessageProperty);
            }
        }

        /// <summary>
        /// Recurses down the InnerException chain, giving every level the same text, and stops at
        /// the first null.
        /// </summary>
        private void ReplaceWithGenericErrorMessage(ExceptionDetail exceptionDetail)
        {
            exceptionDetail.Message = ErrorStrings.GetErrorString(ErrorCode.InternalServerError);

            if (exceptionDetail.InnerException != null)
            {
                ReplaceWithGenericErrorMessage(exceptionDetail.InnerException);
            }
        }
    }

    /// <summary>
    /// BehaviorType names the behavior for WCF configuration; CreateBehavior returns a new instance
    /// on each call.
    /// </summary>
    public class JsonErrorHandlerExtensionElement : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(JsonErrorHandlerServiceBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new JsonErrorHandlerServiceBehavior();
        }
    }
}
