/*
 * One choice of a choice field: the text shown and the value stored, with flags for default value,
 * input prompt and inheritance.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class ChoiceDataSourceEntity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string DisplayMember { get; set; }

        [DataMember]
        public string ValueMember { get; set; }

        [DataMember]
        public bool IsDefaultValue { get; set; }

        [DataMember]
        public bool IsInputPrompt { get; set; }

        [DataMember]
        public bool IsInherited { get; set; }
    }
}
