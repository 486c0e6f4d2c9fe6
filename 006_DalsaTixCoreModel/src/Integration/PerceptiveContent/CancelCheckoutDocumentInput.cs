/*
 * Data contract carrying the single document identifier for a cancel-checkout request.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class CancelCheckoutDocumentInput
    {
        [DataMember]
        public string DocumentId { get; set; }
    }
}
