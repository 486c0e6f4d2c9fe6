/*
 * A serializable pairing of a job id with the name of a business rule.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    [DataContract]
    public class BusinessRuleJobDetails
    {
        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public string RuleName { get; set; }
    }
}
