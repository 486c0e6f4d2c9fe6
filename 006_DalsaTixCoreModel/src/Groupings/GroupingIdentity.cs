/*
 * Identifies a grouping by id and display name; Grouping writes these as entityid and entityname.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Groupings
{
    [DataContract]
    public class GroupingIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
