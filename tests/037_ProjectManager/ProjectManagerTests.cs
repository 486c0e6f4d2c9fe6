/*
 * These facts check that KttProjectManager carries document classes through its project XML.
 * NewClass and NewTableField build classes and table fields with fresh ids; each class holds one
 * field group with the given fields and refers to its parent by id. Each fact creates an empty
 * project, adds a class under the single existing class and calls UpdateProject. It then either
 * parses GetProjectXml into a new manager or inspects the XML for shared table models.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager;
using Xunit;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace Tests.ProjectManager
{
    public class ProjectManagerTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, uppercased here.
        /// </summary>
        private static string NewId() => Guid.NewGuid().ToString("N").ToUpperInvariant();

        private static TableField NewTableField(string name, params string[] columns)
        {
            var table = new TableField { Name = name };
            table.Identity.Id = NewId();
            foreach (var column in columns)
            {
                table.FieldColumns.Add(new SimpleField(NewId(), column));
            }
            return table;
        }

        private static DocumentType NewClass(string name, DocumentType parent, params CaptureField[] fields)
        {
            // The parent is referred to through a new identity object that carries only its id,
            // not through the parent object itself.
            var documentType = new DocumentType { Name = name, ParentDocumentType = new DocumentTypeIdentity { Id = parent.Identity.Id } };
            documentType.Identity.Id = NewId();
            var group = new FieldGroup { Name = name + "_FieldGroup" };
            group.Identity.Id = NewId();
            foreach (var field in fields)
            {
                group.Fields.Add(field);
            }
            documentType.FieldGroups.Add(group);
            return documentType;
        }

        [Fact]
        public void ClassesWrittenIntoANewProjectAreReadBackWithTheirTableColumns()
        {
            // An empty XML string gives a project with exactly one class, which Single() relies on
            // as the parent.
            var project = KttProjectManager.CreateFromXml(string.Empty);
            var classes = project.GetClasses();
            var invoice = NewClass("Invoice", classes.Single(), new SimpleField(NewId(), "Total"), NewTableField("Items", "Amount", "Description"));
            classes.Add(invoice);

            project.UpdateProject(classes);
            var reread = KttProjectManager.CreateFromXml(project.GetProjectXml());

            var readInvoice = reread.GetClasses().Single(c => c.Name == "Invoice");
            var fields = readInvoice.FieldGroups.SelectMany(g => g.Fields).ToList();
            // The reread class keeps its fields in the order they were added to the group.
            Assert.Equal(new[] { "Total", "Items" }, fields.Select(f => f.Name));
            var items = Assert.IsType<TableField>(fields[1]);
            Assert.Equal(new[] { "Amount", "Description" }, items.FieldColumns.Select(c => c.Name));
            // Column ids survive the round trip unchanged, so the columns are matched by id, not
            // recreated.
            Assert.Equal(((TableField)invoice.FieldGroups[0].Fields[1]).FieldColumns.Select(c => c.Identity.Id), items.FieldColumns.Select(c => c.Identity.Id));
        }

        [Fact]
        public void TableFieldsWithTheSameColumnsShareOneTableModel()
        {
            var project = KttProjectManager.CreateFromXml(string.Empty);
            var classes = project.GetClasses();
            var first = NewTableField("Items", "Amount");
            var second = NewTableField("Lines");
            // Lines gets the very column object that Items holds, so the two tables have identical
            // columns, while Taxes has a column of its own.
            second.FieldColumns.Add(first.FieldColumns[0]);
            var other = NewTableField("Taxes", "Rate");
            classes.Add(NewClass("Invoice", classes.Single(), first, second, other));

            project.UpdateProject(classes);
            var xml = XDocument.Parse(project.GetProjectXml());

            // Two table models are expected, one shared by Items and Lines and one for Taxes.
            // There are also two glbcol elements, Amount and Rate, because the shared column is
            // written once.
            Assert.Equal(2, xml.Root.Elements("tablemod").Count());
            Assert.Equal(2, xml.Root.Elements("glbcol").Count());
            // Fields without a tmGuid attribute map to null. ToDictionary throws if two field
            // elements share a name.
            var tableModelOf = xml.Descendants("field").ToDictionary(f => f.Attribute("name").Value, f => f.Attribute("tmGuid")?.Value);
            Assert.Equal(tableModelOf["Items"], tableModelOf["Lines"]);
            Assert.NotEqual(tableModelOf["Items"], tableModelOf["Taxes"]);
        }
    }
}
