/*
 * Reply body for the analytics operations, serialized with the JSON keys status and message. The
 * parameterless constructor gives SUCCESS with a null message, and the single-string constructor
 * gives FAILURE with that message.
 */
namespace Galtarix.ApAgility.Services.ServiceParameters
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CallStatus
    {
        public const string SuccessStatus = "SUCCESS";
        
        public const string FailureStatus = "FAILURE";

        public CallStatus()
            : this(SuccessStatus, null)
        {
        }

        public CallStatus(string message)
            : this(FailureStatus, message)
        {            
        }

        public CallStatus(string status, string message)
        {
            this.Status = status;
            this.Message = message;
        }

        [DataMember(Name = "status")]
        public string Status { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
