/*
 * JSON body for SelectUsersForReassign. sessionId and operationName must be non-empty, and
 * userComment is accepted but not passed to the selector.
 */
namespace Galtarix.ApAgility.Services.ServiceParameters
{
    using System.Runtime.Serialization;

    [DataContract]
    public class GetUsersParameters
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "invoiceId")]
        public int InvoiceId { get; set; }

        [DataMember(Name = "operationName")]
        public string OperationName { get; set; }

        [DataMember(Name = "userComment")]
        public string UserComment { get; set; }
    }
}
