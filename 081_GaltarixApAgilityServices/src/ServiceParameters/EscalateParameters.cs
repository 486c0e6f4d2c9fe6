/*
 * JSON body for the Escalate operation, with keys sessionId, invoiceId and userComment. Only
 * sessionId is validated before use.
 */
namespace Galtarix.ApAgility.Services.ServiceParameters
{
    using System.Runtime.Serialization;

    [DataContract]
    public class EscalateParameters
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "invoiceId")]
        public int InvoiceId { get; set; }

        [DataMember(Name = "userComment")]
        public string UserComment { get; set; }
    }
}
