/*
 * Search request for queries: category, search text, query type and access options. SearchText
 * starts empty after construction and before deserialization, so it reads as empty rather than
 * null when data omits it. Category stays null and both flags false unless set.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Queries
{
    /// <summary>
    /// Input item for the service call.
    /// </summary>
    [DataContract]
    public class QuerySearchFilter
    {
        #region Constructors

        public QuerySearchFilter() { Initialize(); }
        #endregion Constructors

        private void Initialize()
        {
            SearchText = string.Empty;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #region Properties

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public QueryType QueryType { get; set; }

        [DataMember]
        public bool IgnoreResourcePermission { get; set; }

        [DataMember]
        public QueryAccessPermissionType AccessType { get; set; }

        [DataMember]
        public bool UseAccessType { get; set; }

        #endregion Properties
    }
}
