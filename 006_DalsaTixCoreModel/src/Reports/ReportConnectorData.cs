using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Reports
{
    /// <summary>
    /// Defines information about the export data that should be stored in the reporting table for a record on a completed job
    /// </summary>
    [DataContract]
    public class ReportConnectorData
    {
        #region Constructor
        /// <summary>
		/// Constructor
		/// </summary>
		public ReportConnectorData()
		{
			// Construction and deserialization share Initialize. Strings start null and TimeSpent
			// starts at 0.
			Initialize();
		}
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the document identifier.
        /// </summary>
        /// <value>The document identifier.</value>
        [DataMember]
        public string DocumentId { get; set; }
        /// <summary>
        /// Gets or sets the name of the connector.
        /// </summary>
        /// <value>The name of the connector.</value>
        [DataMember]
        public string ConnectorName { get; set; }
        /// <summary>
        /// Gets or sets the document exported identifier.
        /// </summary>
        /// <value>The document exported identifier.</value>
        [DataMember]
        public string DocumentExportedId { get; set; }
        /// <summary>
        /// Gets or sets the time spent during the export connector processing.
        /// </summary>
        /// <value>The time spent.</value>
        [DataMember]
        public int TimeSpent { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Converts to TaldeRo data transfer object.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "reportingData", Justification = "not needed")]
        public ReportingExportData ConvertToDocumentServices()
        {
            // Arguments are positional, so their order must match the ReportingExportData
            // constructor: document id, connector name, exported id, time spent. No value is
            // checked here, so null strings are handed on as they stand.
            ReportingExportData item = new ReportingExportData(this.DocumentId, this.ConnectorName, this.DocumentExportedId, this.TimeSpent);
            return item;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Initializes the object
        /// </summary>
        private void Initialize()
        {
            
        }
        #endregion

        #region OnDeserializing handling
        /// <summary>
        /// Called during deserialization.  This method solves an issue where the object default
        /// constructor is not called during deserialization.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Needed because the serializer bypasses the constructor. It runs before the payload
            // fills the members.
            this.Initialize();
        }     
        #endregion
    }
}
