/*
 * JSON body for Reassign. The service requires a non-empty sessionId and resourceId, and it passes
 * invoiceId, resourceId and userComment to the reassign processor.
 */
namespace Galtarix.ApAgility.Services.ServiceParameters
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ReassignParameters
    {
        [DataMember(Name = "sessionId")]
        public string SessionId { get; set; }

        [DataMember(Name = "invoiceId")]
        public int InvoiceId { get; set; }

        [DataMember(Name = "resourceId")]
        public string ResourceId { get; set; }

        [DataMember(Name = "userComment")]
        public string UserComment { get; set; }
    }
}
