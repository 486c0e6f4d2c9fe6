using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Folder name templates of folder types whose own field groups hold tables.
    /// </summary>
    public class CaptureTypeNameTests
    {
        /// <summary>
        /// A folder type whose name template names a field by its display name ("[Invoice No]") and whose own field group also
        /// holds a table field has the template rewritten to the field's name ("[[INVOICE_NO]]").
        /// </summary>
        [Fact]
        public void AFolderNameTemplateIsRewrittenWhenTheFolderTypeAlsoHoldsATable()
        {
            var group = new FieldGroup();
            group.Fields.Add(new SimpleField("F1", "INVOICE_NO", CaptureFieldType.Simple) { DisplayName = "Invoice No" });
            group.Fields.Add(new TableField { Name = "LINES", DisplayName = "Lines" });
            var folderType = new FolderType { NameTemplate = "Invoice [Invoice No]" };
            folderType.FieldGroups.Add(group);

            Assert.Equal(new[] { "Invoice [[INVOICE_NO]]" }, new FolderTemplates().For(folderType));
        }

        /// <summary>
        /// The name templates as the capture processors (CaptureRuntimeProcessor, CaptureDocumentProcessor) ask for them.
        /// </summary>
        private sealed class FolderTemplates : CaptureProcessor
        {
            public System.Collections.Generic.IList<string> For(FolderType folderType) => this.GetNameTemplatesForFolderHierarchy(folderType);
        }
    }
}
