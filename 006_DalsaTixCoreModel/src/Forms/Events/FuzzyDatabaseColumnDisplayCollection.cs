namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a fuzzy database column display collection.
    /// </summary>
    [CollectionDataContract]
    public class FuzzyDatabaseColumnDisplayCollection : BaseCollection<FuzzyDatabaseColumnDisplay>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuzzyDatabaseColumnDisplayCollection"/> class.
        /// </summary>
        public FuzzyDatabaseColumnDisplayCollection()
            : base()
        {
        }
    }
}
