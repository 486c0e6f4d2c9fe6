/*
 * Serializable result of validating an integration site: whether it is valid, and a text summary
 * of its errors.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationSiteValidationResults
    {
        [DataMember]
        public bool IsValidSite { get; set; }

        [DataMember]
        public string ErrorSummery { get; set; }
    }
}
