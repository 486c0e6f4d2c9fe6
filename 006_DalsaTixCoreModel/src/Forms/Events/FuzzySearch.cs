using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms.Controls;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Class which holds all the information regarding Fuzzy search settings.
    /// </summary>
    [DataContract]
    public class FuzzySearch
    {
        #region Constructor

        /// <summary>
        /// Class's constructor.
        /// </summary>
        public FuzzySearch()
        {
            // Call common Initialize class for initializing members of the class.
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the DataSource for Fuzzy search.
        /// </summary>
        [DataMember]
        public string DataSource
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the NumberOfRowsToReturn.
        /// </summary>
        [DataMember]
        public int NumberOfRowsToReturn
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Fuzzy database FieldMappingCollection.
        /// </summary>
        [DataMember]
        public FuzzyDatabaseFieldMappingCollection FieldMappingCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Fuzzy database Identity
        /// </summary>
        [DataMember]
        public FuzzyDatabaseIdentity FuzzyDatabaseIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PercentageWidth.
        /// </summary>
        [DataMember]
        public double PercentageWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the FixedWidth.
        /// </summary>
        [DataMember]
        public double FixedWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets WidthMode.
        /// </summary>
        [DataMember]
        public short WidthMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Height.
        /// </summary>
        [DataMember]
        public double Height
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultSearchText.
        /// </summary>
        [DataMember]
        public MappedItem DefaultSearchText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Location Left.
        /// </summary>
        [DataMember]
        public double Left
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Location Top.
        /// </summary>
        [DataMember]
        public double Top
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ShowConfidence.
        /// </summary>
        [DataMember]
        public bool ShowConfidence
        {
            get;
            set;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Used to intialize the variables at one place which could help for deserialization.
        /// </summary>
        private void Initialize()
        {
            // These defaults apply to new instances and to deserialized ones whose payload omits a
            // member.
            this.DataSource = string.Empty;
            this.FieldMappingCollection = new FuzzyDatabaseFieldMappingCollection();
            // One row is returned unless a caller sets otherwise.
            this.NumberOfRowsToReturn = 1;
            this.FuzzyDatabaseIdentity = new FuzzyDatabaseIdentity();

            // Both width values get defaults whatever WidthMode holds, so switching the mode later
            // never finds an unset width.
            this.WidthMode = -1;
            this.PercentageWidth = 75;
            this.FixedWidth = 667;
            this.Height = 450;
            // DefaultSearchText starts as an empty MappedItem rather than null.
            this.DefaultSearchText = new MappedItem();
            this.Left = 50;
            this.Top = 50;
            this.ShowConfidence = false;
        }

        /// <summary>
        /// Method defined for the DataContract attribute and for which no need to call the 
        /// Initialize method explicitly. Initialize method will be called on deserializing.
        /// </summary>
        /// <param name="context">StreamingContext object used for the serialization process</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not call the constructor. This restores the defaults
            // above before members are read.
            Initialize();
        }
        #endregion
    }
}
