/*
 * Data contract reporting a cancel-checkout outcome as an error code and error message string.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class CancelCheckoutDocumentResult
    {
        [DataMember]
        public string ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
