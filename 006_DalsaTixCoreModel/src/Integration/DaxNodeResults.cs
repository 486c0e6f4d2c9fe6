/*
 * Holds what a Dynamics AX find returns: name/value fields for a single record, or an untyped
 * results array.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class DaxNodeResults
    {
        [DataMember]
        public DaxFieldValueCollection ResultFields { get; set; }

        [DataMember]
        public object ResultsArray { get; set; }
    }
}
