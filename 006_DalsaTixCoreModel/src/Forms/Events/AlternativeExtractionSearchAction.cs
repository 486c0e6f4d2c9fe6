namespace DalsaTix.Core.Model.Forms.Events
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a search and extract action.
    /// </summary>
    [DataContract]
    public class AlternativeExtractionSearchAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlternativeExtractionSearchAction"/> class.
        /// </summary>
        public AlternativeExtractionSearchAction()
            : base()
        {
            // Defaults: empty field and display lists, one row, width mode 1, 75 percent width,
            // 667 fixed width and 450 height.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the search criteria fields.
        /// </summary>
        /// <value>
        /// The document fields.
        /// </value>
        [DataMember]
        public FuzzyDatabaseFieldCollection DocumentFields { get; set; }

        /// <summary>
        /// Gets or sets number of rows to return.
        /// </summary>
        /// <value>
        /// The number of rows to return.
        /// </value>
        [DataMember]
        public int NumberOfRowsToReturn { get; set; }

        /// <summary>
        /// Gets or sets the results display settings.
        /// </summary>
        /// <value>
        /// The results display settings.
        /// </value>
        [DataMember]
        public FuzzyDatabaseColumnDisplayCollection ResultsDisplaySettings { get; set; }

        /// <summary>
        /// Gets or sets the percentage width of the results window.
        /// </summary>
        /// <value>
        /// The percentage width of the results window.
        /// </value>
        [DataMember]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the fixed width of the results window.
        /// </summary>
        /// <value>
        /// The fixed width of the results window.
        /// </value>
        [DataMember]
        public double FixedWidth { get; set; }

        /// <summary>
        /// Gets or sets the width mode of the alt search and extract window.
        /// </summary>
        /// <value>
        /// The width mode of the window.
        /// </value>
        [DataMember]
        public short WidthMode { get; set; }

        /// <summary>
        /// Gets or sets the height of the results window.
        /// </summary>
        /// <value>
        /// The height of the results window.
        /// </value>
        [DataMember]
        public double Height { get; set; }

        /// <summary>
        /// Determines whether is to execute search and extract in the client.
        /// </summary>
        /// <returns>
        /// Whether or not the Server or Client will execute search and extract.
        /// </returns>
        public override bool IsServerSideEvent()
        {
            // Search and extract always runs on the client and is never treated as a server-side
            // event.
            return false;
        }

        /// <summary>
        /// Clears the control mappings on the restore data.
        /// </summary>
        /// <param name="controlName">Name of the control to clear from the restore data.</param>
        /// <param name="controlId">Id of the control to remove from the restore data.</param>
        /// <param name="isDelete">If control delete then disallow to remove mapping from running apply action.</param>
        /// <returns>
        ///   <c>true</c> if [The FormAction has mappings changed]; otherwise, <c>false</c>.
        /// </returns>
        public override bool ClearControlMappingsInNormalFormAction(string controlName, string controlId, bool isDelete)
        {
            // Clear control mapping for custom usage
            bool isMappingUpdated = false;
            // Mappings are only removed when the control is being deleted. Other changes leave the
            // search fields untouched and the method returns false.
            if (isDelete)
            {
                // Fields are matched by the control id, not the control name. Every matching entry
                // is removed, so duplicates all go and the method reports true. For example, two
                // fields named with the id give a count of 2, which is non-zero, so the result is
                // true.
                isMappingUpdated = this.DocumentFields.RemoveAll(x => x.Name == controlId) != 0;
            }

            // The result is false when nothing matched, even though isDelete was set.
            return isMappingUpdated;
        }

        /// <summary>
        /// Initialize the class.
        /// </summary>
        private void Initialize()
        {
            // The collections are never null after construction or deserialization, which is why
            // RemoveAll above has no null check. A payload that carries null could still override
            // this.
            this.DocumentFields = new FuzzyDatabaseFieldCollection();
            this.ResultsDisplaySettings = new FuzzyDatabaseColumnDisplayCollection();

            // These values also act as the deserialization defaults for any members missing from
            // older payloads.
            this.NumberOfRowsToReturn = 1;
            this.WidthMode = 1;
            this.PercentageWidth = 75.0;
            this.FixedWidth = 667.0;
            this.Height = 450.0;
        }

        /// <summary>
        /// Called when deserialized execute custom initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
