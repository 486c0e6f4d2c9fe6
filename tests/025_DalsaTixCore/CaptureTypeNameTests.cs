using System;
using System.Linq;
using System.Text;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common.Utilities;
using Tests.Common;
using Xunit;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace Tests.Core
{
    /// <summary>
    /// Folder name templates of folder types whose own field groups hold tables, and the places a formatter is named in
    /// when it is still in use.
    /// </summary>
    public sealed class CaptureTypeNameTests : IDisposable
    {
        public CaptureTypeNameTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        /// <summary>
        /// A formatter used in three fields of each of three document groups, or in three field groups of three fields of one
        /// document type, is reported in use with at most five of its places named (the check a designer makes before deleting it).
        /// </summary>
        [Theory]
        [InlineData(3, 1)]
        [InlineData(1, 3)]
        public void AFormatterInUseNamesAtMostFiveOfItsPlaces(int groups, int fieldGroups)
        {
            var formatter = new FormatterIdentity { Id = Guid.NewGuid().ToString("N") };
            var summaries = new DocumentGroupSummaryCollection();
            for (int g = 0; g < groups; g++)
            {
                var summary = new DocumentGroupSummary();
                summary.Identity.Id = Guid.NewGuid().ToString("N");
                summary.Identity.Name = "Group " + g;
                summaries.Add(summary);
            }

            Repositories.Register<ITransConfigRepository>()
                .On("GetDocumentGroups", a => summaries)
                .On("GetDocumentGroup", a =>
                {
                    var identity = (DocumentGroupIdentity)a[0];
                    var documentType = new DocumentType();
                    documentType.Identity.Id = Guid.NewGuid().ToString("N");
                    documentType.Identity.Name = "Invoice";
                    for (int f = 0; f < fieldGroups; f++)
                    {
                        var fieldGroup = new FieldGroup();
                        for (int i = 0; i < 3; i++)
                        {
                            fieldGroup.Fields.Add(new SimpleField { Name = "F" + f + i, FieldType = CaptureFieldType.Simple, Formatter = formatter });
                        }

                        documentType.FieldGroups.Add(fieldGroup);
                    }

                    var documentGroup = new DocumentGroup { Identity = new DocumentGroupIdentity { Id = identity.Id, Name = identity.Name, Version = 1 } };
                    documentGroup.DocumentTypes.Add(documentType);
                    return documentGroup;
                });

            Repositories.Register<IServerRepository>().On("GetFieldValidators", a => new DalsaTix.Core.Model.Capture.Validation.ValidatorSummaryCollection());

            var places = new StringBuilder();
            Assert.True(new CaptureConfigurationReader().IsFormatterInUse(formatter, new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = "R1" }, places));

            Assert.Equal(5, places.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length);
        }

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
