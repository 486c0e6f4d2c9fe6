using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a table cell in the Capture document content.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class RuntimeTableCell2
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeTableCell2"/> class.
        /// </summary>
        public RuntimeTableCell2()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the column id.
        /// </summary>
        [DataMember]
        public string ColumnId { get; set; }

        /// <summary>
        /// Gets or sets the column name.
        /// </summary>
        [DataMember]
        public string ColumnName { get; set; }

        /// <summary>
        /// Gets or sets the zero-based column index.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the row index.
        /// </summary>
        [DataMember]
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the value of the cell.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets status and validation properties for the Capture table field.
        /// </summary>
        [DataMember]
        public FieldSystemProperties SystemProperties {  get; set; }
        
        /// <summary>
        /// Initialize default values.
        /// </summary>
        private void Initialize()
        {
            // Both the constructor and the deserialization hook create an empty instance, so
            // SystemProperties is not null after construction; a payload that carries it replaces
            // this one.
            SystemProperties = new FieldSystemProperties();
        }
        
        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read because DataContractSerializer skips constructors.
            // Column may be absent from the payload. It then stays 0, which cannot be told apart
            // from the first column.
            Initialize();
        }
    }
}
