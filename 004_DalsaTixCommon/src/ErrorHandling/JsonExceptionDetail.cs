using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Runtime.Serialization;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Represents the exception object sent to the client
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Required")]
    [DataContract]
    public class JsonExceptionDetail : ExceptionDetail
    {
        /// <summary>
        /// Creates an instance of the JsonExceptionDetail class
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="faultCode"></param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "ok")]
        public JsonExceptionDetail(CustomExceptionDetail ex, string faultCode)
            : base(new Exception())
        {
            // A new instance of Exception must be passed to the base class's constructor
            // or else an InvalidOperationException exception is thrown. This is a known
            // issue and it has been marked as by design at http://connect.microsoft.com/VisualStudio/feedback/details/98277
            // /faulteddetail-invalidoperationexception-unhandled-by-design

            SetDetailsFromExceptionDetails(ex, this);

            // The fault code is set after the details are copied, so it is the last value written
            // to ErrorCode.
            this.ErrorCode = faultCode;
        }

        public JsonExceptionDetail(Exception ex, string faultCode)
            : base(ex)
        {
            // The base constructor copies the real exception, including its type and stack trace.
            // The helper then overwrites those so they are not sent to the client.
            SetDetailsFromException(ex, this);

            this.ErrorCode = faultCode;
        }

        /// <summary>
        /// Parameterless constructor used when building nested inner details and for
        /// deserialization; the base constructor is given a throwaway exception.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "ok")]
        /// <summary>
        /// Default constructor
        /// </summary>
        public JsonExceptionDetail()
            : base(new Exception())
        {
        }

        /// <summary>
        /// The error code message
        /// </summary>
        [DataMember]
        public string ErrorCode { get; set; }

        /// <summary>
        /// The custom data to be sent along with the error
        /// </summary>
        [DataMember]
        public object CustomData { get; set; }

        private static void SetDetailsFromExceptionDetails(CustomExceptionDetail exceptionDetail, JsonExceptionDetail jsonExceptionDetail)
        {
            // Custom data is taken only from the outer detail. Nested inner details carry no
            // CustomData.
            jsonExceptionDetail.CustomData = exceptionDetail.CustomData;
            SetDetailsFromExceptionDetails(exceptionDetail.ExceptionDetail, jsonExceptionDetail);
        }

        private static void SetDetailsFromExceptionDetails(ExceptionDetail exceptionDetail, JsonExceptionDetail jsonExceptionDetail)
        {
            // Type is cleared and StackTrace nulled so server internals are not serialized to the
            // client; only the message and help link are kept.
            jsonExceptionDetail.Type = String.Empty;
            jsonExceptionDetail.StackTrace = null;
            jsonExceptionDetail.Message = exceptionDetail.Message;
            jsonExceptionDetail.HelpLink = exceptionDetail.HelpLink;
            // The nesting mirrors the source chain one level per inner exception. A very deep
            // chain gives equally deep recursion and JSON.
            if (exceptionDetail.InnerException != null)
            {
                //This is so that there is a inner exception which we can use to determine if this is a proxy exception. So we only need to sed it if inner exception is not null.
                jsonExceptionDetail.InnerException = new JsonExceptionDetail();
                SetDetailsFromExceptionDetails(exceptionDetail.InnerException, (JsonExceptionDetail)jsonExceptionDetail.InnerException);
            }
        }

        private static void SetDetailsFromException(Exception exceptionDetail, JsonExceptionDetail jsonExceptionDetail)
        {
            // Same scrubbing as for ExceptionDetail input: the type and stack trace are removed at
            // every level of the chain.
            jsonExceptionDetail.Type = String.Empty;
            jsonExceptionDetail.StackTrace = null;
            jsonExceptionDetail.Message = exceptionDetail.Message;
            jsonExceptionDetail.HelpLink = exceptionDetail.HelpLink;
            if (exceptionDetail.InnerException != null)
            {
                //This is so that there is a inner exception which we can use to determine if this is a proxy exception. So we only need to sed it if inner exception is not null.
                jsonExceptionDetail.InnerException = new JsonExceptionDetail();
                SetDetailsFromException(exceptionDetail.InnerException, (JsonExceptionDetail)jsonExceptionDetail.InnerException);
            }
        }
    }
}
