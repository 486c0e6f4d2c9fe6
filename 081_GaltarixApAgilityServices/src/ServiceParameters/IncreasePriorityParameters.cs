/*
 * JSON body for IncreasePriority, with keys sessionId, invoiceId and userComment. The service
 * rejects a null or empty sessionId.
 */
namespace Galtarix.ApAgility.Services.ServiceParameters
{
    using System.Runtime.Serialization;

    [DataContract]
    public class IncreasePriorityParameters
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "invoiceId")]
        public int InvoiceId { get; set; }

        [DataMember(Name = "userComment")]
        public string UserComment { get; set; }
    }
}
