/*
 * Serializable record of a business rule logging failure, naming the job and node and the reason
 * it failed. The collection class lets a list of these serialize as a single data contract
 * collection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Integration.Common.ErrorHandling.FaultData
{
    [DataContract]
    public class BusinessRuleLoggingFailure
    {
        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public string NodeId { get; set; }

        [DataMember]
        public string NodeName { get; set; }

        [DataMember]
        public string FailedReason { get; set; }
    }

    [CollectionDataContract]
    public class BusinessRuleLoggingFailureCollection : System.Collections.Generic.List<BusinessRuleLoggingFailure>
    {
        public BusinessRuleLoggingFailureCollection()
        { }
    }
}
