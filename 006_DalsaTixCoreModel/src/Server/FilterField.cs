namespace DalsaTix.Core.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents FilterField holding the properties of a Report filter field
    /// </summary>
    [DataContract]
    public class FilterField : ReportField
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FilterField class.
        /// </summary>
        public FilterField()
        {
            // Gives strings empty values instead of null and a position of zero, so callers can
            // build filter text without null checks.
            this.Initialize();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets Field Position
        /// </summary>
        [DataMember]
        public int FieldPosition { get; set; }

        /// <summary>
        /// Gets or sets Logical Operator
        /// </summary>
        [DataMember]
        public string LogicalOperator { get; set; }

        /// <summary>
        ///  Gets or sets Operator
        /// </summary>
        [DataMember]
        public string Operator { get; set; }

        /// <summary>
        ///  Gets or sets value
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        #endregion

        #region Private members
        /// <summary>
        /// Initializes the object
        /// </summary>
        private void Initialize()
        {
            this.LogicalOperator = string.Empty;
            this.Operator = string.Empty;
            this.Value = string.Empty;
            this.FieldPosition = 0;
        }

        /// <summary>
        /// Initializes the object before deserialization
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Deserialization skips constructors, so these defaults are set again here; members
            // absent from the message then stay empty rather than null.
            this.Initialize();
        }

        #endregion
    }
}
