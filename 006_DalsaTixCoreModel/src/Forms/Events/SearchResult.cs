using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Data Contract for a Fuzzy search result.
    /// </summary>
    [DataContract]
    public class SearchResult
    {
        #region Constructor

        /// <summary>
        /// Class's constructor.
        /// </summary>
        public SearchResult()
        {
            // Call common Initialize class for initializing members of the class.
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the collection of fuzzy record items.
        /// </summary>
        [DataMember]
        public FuzzyRecordItemCollection RecordItems { get; set; }

        /// <summary>
        /// Gets or sets the collection of fuzzy database field mappings.
        /// </summary>
        [DataMember]
        public FuzzyDatabaseFieldMappingCollection FieldMappingCollection { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Used to intialize the variables at one place which could help for deserialization.
        /// </summary>
        private void Initialize()
        {
            // Both collections start empty, never null, for new instances and for deserialized
            // ones that omit either member.
            this.RecordItems = new FuzzyRecordItemCollection();
            this.FieldMappingCollection = new FuzzyDatabaseFieldMappingCollection();

        }

        /// <summary>
        /// Method defined for the DataContract attribute and for which no need to call the 
        /// Initialize method explicitly. Initialize method will be called on deserializing.
        /// </summary>
        /// <param name="context">StreamingContext object used for the serialization process</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Deserialization skips the constructor. Without this call the collections would stay
            // null when absent from the payload.
            Initialize();
        }

        #endregion
    }
}
