namespace DalsaTix.Core.Model.Variables
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Complex var output.
    /// </summary>
    [DataContract]
    public class ComplexVariableActionOutput
    {

        /// <summary>
        /// Complex variable value of the complex variable.
        /// </summary>
        private object complexVariableValue;

        /// <summary>
        /// Variable row count value.
        /// </summary>
        private int rowCount;

        /// <summary>
        /// Mappings values.
        /// </summary>
        private ComplexVarColumnMappingCollection variableMappings;

        /// <summary>
        /// Constructor of the class ComplexVariableActionOutput.
        /// </summary>
        public ComplexVariableActionOutput()
        {
            // The mappings collection starts empty rather than null.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the complex variable value.
        /// </summary>
        /// <value>The complex variable value.</value>
        [DataMember]
        public object ComplexVariableValue
        {
            get { return complexVariableValue; }
            set { complexVariableValue = value; }
        }

        /// <summary>
        /// Gets or sets the row count value.
        /// </summary>
        /// <value>Variable row count value.</value>
        [DataMember]
        public int RowCount
        {
            // RowCount is stored as given; nothing here keeps it in step with ComplexVariableValue
            // or the mappings.
            get { return rowCount; }
            set { rowCount = value; }
        }

        /// <summary>
        /// Gets or sets the variable mappings.
        /// </summary>
        /// <value>The variable mappings.</value>
        [DataMember]
        public ComplexVarColumnMappingCollection VariableMappings
        {
            get { return variableMappings; }
            set { variableMappings = value; }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Initializes the specified complex variable value.
        /// </summary>
        private void Initialize()
        {
            // Callers can add to VariableMappings without a null check, unless it has been set to
            // null.
            variableMappings = new ComplexVarColumnMappingCollection();
        }

        /// <summary>
        /// This method initializes data member just before deserialization
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The constructor is skipped on deserialization, so the empty collection is created
            // here; mappings in the data then replace it.
            Initialize();
        }
    }
}
