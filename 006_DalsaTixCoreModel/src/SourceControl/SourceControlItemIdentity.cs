/*
 * Data contract identifying a source-control item by Id and name, with a version stored as a
 * double.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SourceControl
{
    [DataContract]
    public class SourceControlItemIdentity
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public double Version { get; set; }
    }
}
