/*
 * Serializable action for an integration event: a numeric action type and the id and name of a
 * process.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationEventAction
    {
        [DataMember]
        public short ActionType { get; set; }

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public string ProcessName { get; set; }
    }
}
