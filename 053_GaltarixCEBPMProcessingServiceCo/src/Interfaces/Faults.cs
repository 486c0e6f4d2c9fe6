using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ProcessingService.Interfaces
{
    /// <summary>A failure of the processing service while it processed valid input.</summary>
    [DataContract]
    public class ProcessingServiceFault
    {
        public ProcessingServiceFault(Exception exception)
        {
            Message = exception.Message;
            ExceptionType = exception.GetType().FullName;
        }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string ExceptionType { get; set; }
    }

    /// <summary>The input of a task is not of the data type it claims, or cannot be read.</summary>
    [DataContract]
    public class InvalidDataTypeFault
    {
        public InvalidDataTypeFault(InvalidDataTypeException exception)
        {
            Message = exception.Message;
        }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>Thrown where the input of a task cannot be read as its data type.</summary>
    [Serializable]
    public class InvalidDataTypeException : Exception
    {
        public InvalidDataTypeException(string message)
            : base(message)
        {
        }

        public InvalidDataTypeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidDataTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>Thrown where the processing service fails on its input.</summary>
    [Serializable]
    public class ProcessingServiceException : Exception
    {
        public ProcessingServiceException(string message)
            : base(message)
        {
        }

        public ProcessingServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ProcessingServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
