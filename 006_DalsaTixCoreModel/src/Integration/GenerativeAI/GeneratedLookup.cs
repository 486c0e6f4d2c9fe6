/*
 * Result of generating a lookup, holding the parsed Lookup beside its raw JSON text, a
 * GeneratedItemStatus and an error message.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Lookups;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class GeneratedLookup
    {
        [DataMember]
        public Lookup Lookup { get; set; }

        [DataMember]
        public GeneratedItemStatus Status { get; set; }

        [DataMember]
        public string LookupJSON { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }        
    }
}
