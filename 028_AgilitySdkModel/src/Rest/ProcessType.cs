/*
 * Data contract pairing a short process type code with its text form.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest
{
    [DataContract]

    public class ProcessType
    {
        [DataMember]
        public short Value { get; set; }

        [DataMember]
        public string FormattedAsText { get; set; }
    }
}
