/*
 * Carries an error message and the exception behind it as a data contract. Both values are set
 * only through the two-argument constructor and are exposed read-only. An instance made with the
 * parameterless constructor returns null for both.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Integration.Common.ErrorHandling
{
    /// <summary>
    /// This is the implementation for Fault contract representing
    /// exception information raised during assembly execution.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AssemblyExecutionFault : MarshalByRefObject
    {
        /// <summary>
        /// The private fields carry DataMember rather than the properties, so the data contract
        /// serializer can fill them even though the properties have no setters.
        /// </summary>
        [DataMember]
        private string errorMessage;

        [DataMember]
        private Exception exceptionDetails;

        public AssemblyExecutionFault()
        {
        }

        public AssemblyExecutionFault(string message, Exception innerException)
        {
            errorMessage = message;
            exceptionDetails = innerException;
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }

        public Exception ExceptionDetails
        {
            get
            {
                return exceptionDetails;
            }
        }
    }
}
