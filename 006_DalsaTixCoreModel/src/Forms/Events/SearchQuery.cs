/*
 * Describes a search request: how many rows to return, the words to match, and a collection of
 * filters. The filter collection is non-null both after construction and at the start of
 * deserialization.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract()]
    public class SearchQuery
    {

        #region Constructor
        public SearchQuery()
        {
            this.FuzzySearchFilters = new FuzzySearchFilterCollection();
        }

        /// <summary>
        /// Data-contract deserialization does not run the constructor, so this hook creates an
        /// empty filter collection first. If the data carries filters, the serializer sets them
        /// afterwards; data without filters still leaves a usable empty collection.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            this.FuzzySearchFilters = new FuzzySearchFilterCollection();
        }
        #endregion

        #region NumberOfRowsToReturn
        /// <summary>
        /// The number of records to return
        /// </summary>
        [DataMember()]
        public int NumberOfRowsToReturn { get; set; }
        #endregion

        #region SearchWords
        /// <summary>
        /// The SearchWords used to search the database.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Ok")]
        [DataMember()]
        public string[] SearchWords { get; set; }
        #endregion

        #region FuzzySearchFilters
        /// <summary>
        /// Filters applied to the search.
        /// </summary>
        [DataMember()]
        public FuzzySearchFilterCollection FuzzySearchFilters { get; set; }
        #endregion

    }
}
