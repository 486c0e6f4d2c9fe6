/*
 * Carries search criteria for checklist items: free search text plus a category identity.
 * Initialize starts SearchText as an empty string and the category as an empty identity.
 */
using DalsaTix.Core.Model.Categories;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Checklists
{
    [DataContract]
    public class ChecklistItemFilter
    {
        public ChecklistItemFilter()
        {
            Initialize();
        }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        private void Initialize()
        {
            CategoryIdentity = new CategoryIdentity();
            SearchText = string.Empty;
        }

        /// <summary>
        /// Needed because deserialization bypasses the constructor; without it, members absent from
        /// the payload would stay null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
