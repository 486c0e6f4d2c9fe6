using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Class which holds all information regarding mapping between FuzzyDatabases and
    /// corresponding Variable table field.
    /// </summary>
    [DataContract]
    public class FuzzyDatabaseFieldMapping
    {
        #region Constructor

        /// <summary>
        /// Class's constructor.
        /// </summary>
        public FuzzyDatabaseFieldMapping()
        {
            // Call common Initialize class for initializing members of the class.
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the DatabaseField.
        /// </summary>
        [DataMember]
        public FuzzyDatabaseField DatabaseField
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the document type filed which is valid for sync with DB fields.
        /// </summary>
        /// <remarks>
        /// If this property holds a valid value then after Process activity executed those
        /// type of variables will be vaild to sync, fuzzy database field mapping.
        /// </remarks>
        [DataMember]
        public string DocumentTypeField
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the filter expression.
        /// </summary>
        /// <remarks>
        /// With the help of this expression, it is possible to fetch all those matching records from a database
        /// which satisfies its value.
        /// </remarks>
        [DataMember(IsRequired = false)]
        public string Filter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the display properties for Fuzzy search results columns
        /// </summary>
        [DataMember(IsRequired = false)]
        public FuzzyDatabaseColumnDisplay ResultsDisplay { get; set; }

        #endregion

        #region Private Method

        /// <summary>
        /// Used to intialize the variables at one place which could help for deserialization.
        /// </summary>
        private void Initialize()
        {
            // Every reference member starts non-null, so a new or deserialized mapping can be used
            // without null checks unless a payload supplies null explicitly.
            DatabaseField = new FuzzyDatabaseField();
            DocumentTypeField = string.Empty;
            Filter = string.Empty;
            ResultsDisplay = new FuzzyDatabaseColumnDisplay();
        }

        /// <summary>
        /// Method defined for the DataContract attribute and for which no need to call the 
        /// Initialize method explicitly. Initialize method will be called on deserializing.
        /// </summary>
        /// <param name="context">StreamingContext object used for the serialization process</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The constructor does not run under DataContractSerializer. This sets the defaults
            // first, so Filter and ResultsDisplay, which are optional in the contract, keep them
            // when absent.
            Initialize();
        }

        #endregion
    }
}
