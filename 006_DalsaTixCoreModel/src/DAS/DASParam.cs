/*
 * Adds a DASParamDirection to DASField; serializers write the inherited DASField members first,
 * then Direction.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DAS
{
    [DataContract]
    public class DASParam : DASField
    {
        public DASParam() { }

        [DataMember]
        public DASParamDirection Direction { get; set; }
    }
}
