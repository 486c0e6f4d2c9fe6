/*
 * Data-contract pair of Id and Name with default member names and no required flags. ToString
 * gives invariant-culture text such as "Id:3, Name:Batch".
 */
#region Using Directives...

using System.Runtime.Serialization;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Separation
{
    [DataContract]
    public class SeparationProfileIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        }
    }
}
