/*
 * One language's items and default value for a lookup, which Lookup reads from and writes to a
 * language element.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Lookups
{
    [DataContract]
    public class LookupLanguage
    {
        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Entities.ChoiceDataSourceEntityCollection Items { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }
    }
}
