namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;

    

    /// <summary>
    /// One column of a complex variable table, holding its index, value, type and names.
    /// </summary>
    [DataContract]
    public class ComplexVarColumn
    {
        #region Private Fields Declaration

        /// <summary>
        /// Column index
        /// </summary>
        private int columnIndex;

        /// <summary>
        /// Variable Value
        /// </summary>
        private object variableValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComplexVarColumn"/> class.
        /// </summary>
        public ComplexVarColumn()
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
        /// Gets or sets the value. (Data type: Object)
        /// </summary>
        /// <value>Column variable value.</value>
        [DataMember]
        public object Value
        {
            // The value is typed object, so any non-primitive runtime type stored here must be
            // known to the serializer for the column to round-trip.
            get { return variableValue; }
            set { variableValue = value; }
        }

        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        /// <value>The type of the column.</value>
        [DataMember]
        public VariableType ColumnType { get; set; }

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>The name of the column.</value>
        [DataMember]
        public string ColumnName { get; set; }

        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        [DataMember]
        public string DisplayName { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            columnIndex = 0;
            variableValue = null;
			// A column with no type in the incoming data reads as Empty, and its names read as
			// empty strings rather than null.
			ColumnType = VariableType.Empty;
			ColumnName = string.Empty;
			DisplayName = string.Empty;
        }

        /// <summary>
        /// This method initializes data member just before deserialization
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, because the constructor is skipped; any member
            // missing from the data keeps its default from Initialize.
            Initialize();
        }

        #endregion
    }
}
