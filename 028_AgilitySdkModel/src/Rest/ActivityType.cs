/*
 * Data contract pairing a short activity type code with its text form, which starts as an empty
 * string.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest
{
    [DataContract]

    public class ActivityType
    {
        [DataMember]
        public short Value { get; set; }

        [DataMember]
        public string FormattedAsText { get; set; }

        public ActivityType()
        {
            this.FormattedAsText = string.Empty;
        }
    }
}
