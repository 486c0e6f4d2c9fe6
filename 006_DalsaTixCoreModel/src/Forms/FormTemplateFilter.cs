/*
 * Search criteria for form templates: category, resource, touch-enabled options, search text and a
 * flag to bypass maintenance access. Initialize gives CategoryIdentity a fresh instance and
 * SearchText an empty string, both on construction and before deserialization, so absent elements
 * keep those defaults instead of null.
 */
namespace DalsaTix.Core.Model.Forms
{
    using global::System.Runtime.Serialization;
    using Categories;
    using Resources;

    [DataContract]
    public class FormTemplateFilter
    {
        public FormTemplateFilter()
        {
            this.Initialize();
            this.IgnoreMaintenanceAccess = false;
        }

        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public bool TouchEnabled { get; set; }

        [DataMember]
        public bool UseTouchEnabled { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public bool IgnoreMaintenanceAccess { get; set; }
        

        private void Initialize()
        {
            this.CategoryIdentity = new CategoryIdentity();
            this.SearchText = string.Empty;
        }

        /// <summary>
        /// Data-contract deserialization does not run the constructor, so this hook applies the
        /// same defaults before incoming members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
