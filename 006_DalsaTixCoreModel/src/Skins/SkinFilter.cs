/*
 * Holds the criteria for a skin search: category, search text, resource, an optional process type,
 * identity-only fetching and a switch for the ACL check. Initialize sets the defaults in the
 * constructor and again before deserialization.
 */
using System;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Skins
{
    [DataContract]
    public class SkinFilter
    {
        public SkinFilter()
        {
            Initialize();
        }

        [DataMember]
        public CategoryIdentity CategoryIdentity { set; get; }

        [DataMember]
        public String SearchText { set; get; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { set; get; }
       
        [DataMember]
        public Boolean UseTemplateProcessType { set; get; }

        [DataMember]
        public ProcessType TemplateProcessType { set; get; }

        [DataMember]
        public Boolean FetchSkinIdentityOnly { set; get; }
        
        [DataMember]
        public Boolean IgnoreACLCheck { get; set; }

        private void Initialize()
        {
            // Defaults are an empty category, empty search text and ProcessType.All with
            // UseTemplateProcessType off, plus a full fetch. ResourceIdentity stays null and
            // IgnoreACLCheck stays false.
            CategoryIdentity = new CategoryIdentity();
            SearchText = string.Empty;
            TemplateProcessType = ProcessType.All;
            UseTemplateProcessType = false;
            FetchSkinIdentityOnly = false;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
