using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Lookups
{
    [DataContract]
    public class Lookup
    {
        [DataMember]
        public LookupIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public LookupItemCollection Items { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember]
        public LookupLanguageCollection LanguageItems { get; set; }

        [DataMember]
        public bool HasTranslatedItems { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
