using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Job variable mapping.
    /// </summary>
    [DataContract]
    public class JobVariableMapping
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="JobVariableMapping"/> class.
        /// </summary>
        public JobVariableMapping()
        {
            // Shares Initialize with the deserializing callback so both paths start alike.
            Initialize();
        }
        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Gets or sets the source variable.
        /// </summary>
        /// <value>The source variable.</value>
        [DataMember]
        public VariableSummary SourceVariable { get; set; }

        /// <summary>
        /// Gets or sets the target variable.
        /// </summary>
        /// <value>The target variable.</value>
        [DataMember]
        public VariableSummary TargetVariable { get; set; }

        /// <summary>
        /// Gets or sets the input output.
        /// </summary>
        /// <value>The type of the input output.</value>
        [DataMember]
        public VariableInputOutput InputOutputType { get; set; }

        /// <summary>
        /// Gets or sets the map id.
        /// </summary>
        /// <value>The map id.</value>
        [DataMember]
        public string MapId { get; set; }
        #endregion Public Methods

        #region Private methods

        /// <summary>
        /// Provides the initializers for the <see cref="JobVariableMapping"/> class.
        /// </summary>
        private void Initialize()
        {
            // Source and target start as empty summaries rather than null, so callers can read
            // through them at once. MapId stays null and InputOutputType stays at the enum's zero
            // value.
            SourceVariable = new VariableSummary();
            TargetVariable = new VariableSummary();
        }

        /// <summary>
        /// Called when this object is deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Needed because DataContractSerializer skips the constructor; values in the payload
            // then overwrite these defaults.
            Initialize();
        }
        #endregion Private methods
    }
}
