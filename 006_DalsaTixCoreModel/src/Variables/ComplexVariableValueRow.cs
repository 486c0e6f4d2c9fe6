namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;

    

    /// <summary>
    /// A table row with exactly twenty value slots, so one row holds at most twenty columns.
    /// </summary>
    [DataContract]
    public class ComplexVariableValueRow
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComplexVariableValueRow"/> class.
        /// </summary>
        public ComplexVariableValueRow()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the column1 value.
        /// </summary>
        /// <value>The column1 value.</value>
        [DataMember]
        public object Column1Value { get; set; }

        /// <summary>
        /// Gets or sets the column2 value.
        /// </summary>
        /// <value>The column2 value.</value>
        [DataMember]
        public object Column2Value { get; set; }

        /// <summary>
        /// Gets or sets the column3 value.
        /// </summary>
        /// <value>The column3 value.</value>
        [DataMember]
        public object Column3Value { get; set; }

        /// <summary>
        /// Gets or sets the column4 value.
        /// </summary>
        /// <value>The column4 value.</value>
        [DataMember]
        public object Column4Value { get; set; }

        /// <summary>
        /// Gets or sets the column5 value.
        /// </summary>
        /// <value>The column5 value.</value>
        [DataMember]
        public object Column5Value { get; set; }

        /// <summary>
        /// Gets or sets the column6 value.
        /// </summary>
        /// <value>The column6 value.</value>
        [DataMember]
        public object Column6Value { get; set; }

        /// <summary>
        /// Gets or sets the column7 value.
        /// </summary>
        /// <value>The column7 value.</value>
        [DataMember]
        public object Column7Value { get; set; }

        /// <summary>
        /// Gets or sets the column8 value.
        /// </summary>
        /// <value>The column8 value.</value>
        [DataMember]
        public object Column8Value { get; set; }

        /// <summary>
        /// Gets or sets the column9 value.
        /// </summary>
        /// <value>The column9 value.</value>
        [DataMember]
        public object Column9Value { get; set; }

        /// <summary>
        /// Gets or sets the column10 value.
        /// </summary>
        /// <value>The column10 value.</value>
        [DataMember]
        public object Column10Value { get; set; }

        /// <summary>
        /// Gets or sets the column11 value.
        /// </summary>
        /// <value>The column11 value.</value>
        [DataMember]
        public object Column11Value { get; set; }

        /// <summary>
        /// Gets or sets the column12 value.
        /// </summary>
        /// <value>The column12 value.</value>
        [DataMember]
        public object Column12Value { get; set; }

        /// <summary>
        /// Gets or sets the column13 value.
        /// </summary>
        /// <value>The column13 value.</value>
        [DataMember]
        public object Column13Value { get; set; }

        /// <summary>
        /// Gets or sets the column14 value.
        /// </summary>
        /// <value>The column14 value.</value>
        [DataMember]
        public object Column14Value { get; set; }

        /// <summary>
        /// Gets or sets the column15 value.
        /// </summary>
        /// <value>The column15 value.</value>
        [DataMember]
        public object Column15Value { get; set; }

        /// <summary>
        /// Gets or sets the column16 value.
        /// </summary>
        /// <value>The column16 value.</value>
        [DataMember]
        public object Column16Value { get; set; }

        /// <summary>
        /// Gets or sets the column17 value.
        /// </summary>
        /// <value>The column17 value.</value>
        [DataMember]
        public object Column17Value { get; set; }

        /// <summary>
        /// Gets or sets the column18 value.
        /// </summary>
        /// <value>The column18 value.</value>
        [DataMember]
        public object Column18Value { get; set; }

        /// <summary>
        /// Gets or sets the column19 value.
        /// </summary>
        /// <value>The column19 value.</value>
        [DataMember]
        public object Column19Value { get; set; }

        /// <summary>
        /// Gets or sets the column20 value.
        /// </summary>
        /// <value>The column20 value.</value>
        [DataMember]
        public object Column20Value { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// This method initializes data member just before deserialization
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Initialize sets nothing, so every column slot missing from the incoming data stays
            // null.
            Initialize();
        }

        #endregion
    }
}
