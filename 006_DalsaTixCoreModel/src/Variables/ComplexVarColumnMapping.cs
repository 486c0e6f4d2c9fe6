namespace DalsaTix.Core.Model.Variables
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Maps one table column, by index, to a variable id and a field id, along with the value it
    /// carries.
    /// </summary>
    [DataContract]
    public class ComplexVarColumnMapping
    {
        #region Private Fields Declaration

        /// <summary>
        /// Column index
        /// </summary>
        private int columnIndex;

        /// <summary>
        /// Variable identifier
        /// </summary>
        private string variableId;

        /// <summary>
        /// Variable Value
        /// </summary>
        private object variableValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComplexVarColumnMapping"/> class.
        /// </summary>
        public ComplexVarColumnMapping()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the column index. (Data type: Int)
        /// </summary>
        /// <value>Column index.</value>
        [DataMember]
        public int ColumnIndex
        {
            get { return columnIndex; }
            set { columnIndex = value; }
        }

        /// <summary>
        /// Gets or sets the id. (Data type: String)
        /// </summary>
        /// <value>Variable identifier.</value>
        [DataMember]
        public string VariableId
        {
            get { return variableId; }
            set { variableId = value; }
        }

        /// <summary>
        /// Gets or sets the value. (Data type: Object)
        /// </summary>
        /// <value>Column variable value.</value>
        [DataMember]
        public object Value
        {
            // The value is typed object, so any non-primitive runtime type stored here must be
            // known to the serializer.
            get { return variableValue; }
            set { variableValue = value; }
        }

        /// <summary>
        /// Gets or sets the field id to super set mapping.
        /// </summary>
        /// <value>The field id to super set mapping.</value>
        [DataMember]
        public string FieldId { get; set; }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // VariableId and FieldId get no default and stay null when they are absent from the
            // data.
            columnIndex = 0;
            variableValue = null;
        }

        /// <summary>
        /// This method initializes data member just before deserialization
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, because the constructor is skipped; a missing
            // index reads as zero.
            Initialize();
        }

        #endregion
    }
}
