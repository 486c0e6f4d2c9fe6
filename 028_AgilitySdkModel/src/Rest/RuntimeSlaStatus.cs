/*
 * Data contract holding a short SLA status code, its text form and an image path; the class sets
 * no defaults.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest
{
    [DataContract]

    public class RuntimeSlaStatus
    {
        [DataMember]
        public short Value { get; set; }

        [DataMember]
        public string FormattedAsText { get; set; }

        [DataMember]
        public string ImagePath { get; set; }
    }
}
