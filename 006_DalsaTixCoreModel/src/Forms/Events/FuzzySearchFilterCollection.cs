namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a fuzzy search filter collection.
    /// </summary>
    [CollectionDataContract]
    public class FuzzySearchFilterCollection : BaseCollection<FuzzySearchFilter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuzzySearchFilterCollection"/> class.
        /// </summary>
        public FuzzySearchFilterCollection()
            : base()
        {
            // The initializer is empty. It runs on construction and before deserialization, so
            // future defaults apply to both paths.
            this.Initialize();
        }

        /// <summary>
        /// Initializes the collection.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// On deserializing method of FuzzySearchFilterCollection.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors for collection contracts too, so this hook
            // is the only initialization path for deserialized instances.
            this.Initialize();
        }
    }
}
