using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a table row in the Capture document content.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Inherit doc false positive.")]
    public class RuntimeTableRow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeTableRow"/> class.
        /// </summary>
        public RuntimeTableRow()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeTableRow"/> class based on a<see cref="TableRow"/> instance.
        /// </summary>
        /// <param name="tableRow">The <see cref="TableRow">Capture table row</see> to use.</param>
        public RuntimeTableRow(TableRow tableRow)
        {
            // A null source leaves every member at its default, including null Cells and
            // PageRectangles, the same as the parameterless constructor.
            if (tableRow != null)
            {
                ErrorDescription = tableRow.ErrorDescription;
                PageIndex = tableRow.PageIndex;
                Valid = tableRow.Valid;
                Id = tableRow.Id;
                Tag = tableRow.Tag;
                StartPage = tableRow.StartPage;
                EndPage = tableRow.EndPage;
                // Cells and PageRectangles are built by their collection constructors from the
                // source collections, so this row holds new collection objects rather than the
                // source ones.
                Cells = new RuntimeTableCellCollection(tableRow.Cells);
                PageRectangles = new PageRectangleCollection(tableRow.PageRectangles);
            }
        }

        /// <summary>
        /// Gets or sets the cells.
        /// </summary>
        [DataMember]
        public RuntimeTableCellCollection Cells { get; set; }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        [DataMember]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets the page index.
        /// </summary>
        [DataMember]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the StartPage.
        /// </summary>
        [DataMember]
        public int StartPage { get; set; }

        /// <summary>
        /// Gets or sets the EndPage.
        /// </summary>
        [DataMember]
        public int EndPage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the table row is valid.
        /// </summary>
        [DataMember]
        public bool Valid { get; set; }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Tag.
        /// </summary>
        [DataMember]
        public int Tag { get; set; }

        /// <summary>
        /// Gets or sets the rectangles.
        /// </summary>
        [DataMember]
        public PageRectangleCollection PageRectangles { get; set; }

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
            // DataContractSerializer does not call the constructor, so this hook is the only place
            // defaults can be applied before members are read. Initialize sets none, so missing
            // members stay 0, false or null.
            Initialize();
        }
    }
}
