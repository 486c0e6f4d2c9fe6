namespace DalsaTix.Core.Model.Server.TextCodes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the filter attributes for a text code.
    /// </summary>
    [DataContract]
    public class TextCodeFilter
    {
        /// <summary>
        /// Initializes a new instance of the TextCodeFilter class.
        /// </summary>
        public TextCodeFilter()
        {
            // SearchText starts empty rather than null, so a filter built with no arguments
            // carries an empty search text.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the search text used to filter the text codes.
        /// </summary>
        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// Performs the set up for the TextCodeFilter object.
        /// </summary>
        private void Initialize()
        {
            // This default holds only while the payload omits SearchText. An explicit null in the
            // payload replaces it.
            this.SearchText = string.Empty;
        }

        /// <summary>
        /// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, so an incoming filter without SearchText keeps
            // the empty string.
            this.Initialize();
        }
    }
}
