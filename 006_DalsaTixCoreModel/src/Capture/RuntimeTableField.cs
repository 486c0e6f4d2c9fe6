using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a table field in the Capture document content.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class RuntimeTableField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeTableField"/> class.
        /// </summary>
        public RuntimeTableField()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeTableField"/> class based on a<see cref="TableField"/> instance.
        /// </summary>
        /// <param name="tableField">The <see cref="TableField">Capture table field</see> to use.</param>
        public RuntimeTableField(Galtarix.CEBPM.ThinClient.DocumentServices.TableField tableField)
        {
            // A null source leaves Rows, ChangedCells and ColumnMappings null, as the
            // parameterless constructor does; only this path creates them.
            if (tableField != null)
            {
                // The three collections are created before the loops fill them, so after a
                // non-null source they are non-null but may be empty.
                Rows = new RuntimeTableRowCollection();
                ChangedCells = new RuntimeTableCellCollection();
                ColumnMappings = new ColumnMappingCollection();
                // Rows and changed cells are added in source order, each wrapped in a new runtime
                // object.
                foreach (TableRow tr in tableField.Rows)
                {
                    var row = new RuntimeTableRow(tr);
                    Rows.Add(row);
                }
                foreach (TableCell cell in tableField.ChangedCells)
                {
                    var runtimeCell = new RuntimeTableCell(cell);
                    ChangedCells.Add(runtimeCell);
                }
                // The source type is fully qualified because this namespace has its own
                // ColumnMapping, and that is the type that gets added.
                foreach (Galtarix.CEBPM.ThinClient.DocumentServices.ColumnMapping mapping in tableField.ColumnsMapping)
                {
                    var columnMapping = new ColumnMapping(mapping);
                    ColumnMappings.Add(columnMapping);
                }
            }
        }

        /// <summary>
        /// Gets or sets the rows.
        /// </summary>
        [DataMember]
        public RuntimeTableRowCollection Rows { get; set; }

        /// <summary>
        /// Gets or sets the changed cells.
        /// </summary>
        [DataMember]
        public RuntimeTableCellCollection ChangedCells { get; set; }

        /// <summary>
        /// Gets or sets the column mappings.
        /// </summary>
        [DataMember]
        public ColumnMappingCollection ColumnMappings { get; set; }

        /// <summary>
        /// Initialize default values.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
