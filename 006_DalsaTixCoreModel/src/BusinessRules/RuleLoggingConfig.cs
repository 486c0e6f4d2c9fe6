using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    [DataContract]
    public class RuleLoggingConfig
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Enumerations.RuleLoggingStatus Status { get; set; }

        /// <summary>
        /// Id of the resource that last changed the logging configuration.
        /// </summary>
        [DataMember]
        public string LastModifiedResourceId { get; set; }
    }
}
