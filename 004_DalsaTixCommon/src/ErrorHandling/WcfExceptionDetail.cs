using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Wcf Exception Detail class
    /// </summary>
    public class WcfExceptionDetail : ExceptionDetail
    {
        /// <summary>
        /// Custom constructor
        /// </summary>
        /// <param name="ex">custom server exception object</param>
        /// <param name="faultCode">fault Code</param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "ok")]
        public WcfExceptionDetail(CustomExceptionDetail ex, string faultCode)
            : base(new Exception())
        {
            // The base is given an empty Exception and every field is then overwritten from the
            // detail, so nothing from that empty exception reaches the caller.
            SetDetailsFromExceptionDetails(ex, this);
            // ErrorCode is set after the copy so the fault code always wins. The copy methods
            // never write ErrorCode, and inner details are left without one.
            ErrorCode = faultCode;
        }

        /// <summary>
        /// Custom constructor
        /// </summary>
        /// <param name="ex">server exception object</param>
        /// <param name="faultCode">fault Code</param>
        public WcfExceptionDetail(Exception ex, string faultCode)
            : base(ex)
        {
            // The base constructor has already filled in the fields from ex. This call overwrites
            // them, most importantly to clear StackTrace.
            SetDetailsFromException(ex, this);
            ErrorCode = faultCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WcfExceptionDetail"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "ok")]
        public WcfExceptionDetail()
            : base(new Exception())
        {
        }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        [DataMember]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the custom data.
        /// </summary>
        /// <value>The custom data.</value>
        [DataMember]
        public object CustomData { get; set; }

        /// <summary>
        /// method to set custom exception details in Wcf Exception Detail object
        /// </summary>
        /// <param name="exceptionDetail"></param>
        /// <param name="wcfExceptionDetail"></param>
        private static void SetDetailsFromExceptionDetails(CustomExceptionDetail exceptionDetail, WcfExceptionDetail wcfExceptionDetail)
        {
            // CustomData is taken only from the outermost detail. Inner details built by the
            // recursion leave it null.
            wcfExceptionDetail.CustomData = exceptionDetail.CustomData;
            SetDetailsFromExceptionDetails(exceptionDetail.ExceptionDetail, wcfExceptionDetail);
        }

        /// <summary>
        /// method to set exception details in Wcf Exception Detail object
        /// </summary>
        /// <param name="exceptionDetail"></param>
        /// <param name="wcfExceptionDetail"></param>
        private static void SetDetailsFromExceptionDetails(ExceptionDetail exceptionDetail, WcfExceptionDetail wcfExceptionDetail)
        {
            wcfExceptionDetail.Type = exceptionDetail.Type;
            // The stack trace is cleared at every level so it is never sent to the service caller,
            // whatever the source detail held.
            wcfExceptionDetail.StackTrace = null;
            wcfExceptionDetail.Message = exceptionDetail.Message;
            wcfExceptionDetail.HelpLink = exceptionDetail.HelpLink;

            if (exceptionDetail.InnerException != null)
            {
                // Each level gets a new WcfExceptionDetail, which makes the cast on the next line
                // valid. The recursion goes as deep as the inner chain does.
                wcfExceptionDetail.InnerException = new WcfExceptionDetail();
                SetDetailsFromExceptionDetails(exceptionDetail.InnerException, (WcfExceptionDetail)wcfExceptionDetail.InnerException);
            }
        }

        /// <summary>
        /// method to set Server Exception details in Wcf Exception Detail object
        /// </summary>
        /// <param name="exceptionDetail"></param>
        /// <param name="wcfExceptionDetail"></param>
        private static void SetDetailsFromException(Exception exceptionDetail, WcfExceptionDetail wcfExceptionDetail)
        {
            // Type holds the runtime type's full name, for example
            // "System.InvalidOperationException", and not the type it was declared as.
            wcfExceptionDetail.Type = exceptionDetail.GetType().ToString();
            wcfExceptionDetail.StackTrace = null;
            wcfExceptionDetail.Message = exceptionDetail.Message;
            wcfExceptionDetail.HelpLink = exceptionDetail.HelpLink;

            if (exceptionDetail.InnerException != null)
            {
                // The whole inner exception chain is copied level by level, each level with its
                // stack trace cleared.
                wcfExceptionDetail.InnerException = new WcfExceptionDetail();
                SetDetailsFromException(exceptionDetail.InnerException, (WcfExceptionDetail)wcfExceptionDetail.InnerException);
            }
        }
    }
}
