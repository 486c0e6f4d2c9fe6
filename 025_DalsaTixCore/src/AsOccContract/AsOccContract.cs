/*
 * Data-contract types carry captured document data: DocumentInfo groups batch fields, document
 * fields, batch annotations and tables. Fields are name/content pairs, and a Table holds a header
 * row plus data rows of strings. A Table can also flatten itself into name/value output. GetRRTs
 * builds six Fields whose contents are the table name, the row and column counts, an XML rendering
 * and two CSV renderings. GetRRTNames builds the matching RRT descriptors with the same tags in
 * the same order. Both lists get their tags from MakeRRTtag, so a change to the tag format reaches
 * both.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model;
using DalsaTix.Common;

namespace AsOccContract
{
    /// <summary>
    /// Collection contract for Table items; its only member is an empty constructor, so all list
    /// behaviour comes from BaseCollection&lt;Table&gt;.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContractAttribute()]
    public class TableCollection : BaseCollection<Table>
    {
        public TableCollection()
        {
        }
    }

    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class DocumentInfo
    {
        /// <summary>
        /// Instances built with new start with four empty collections rather than null, so callers
        /// can add to them at once; DocumentClass and CreatedFileName stay null until set.
        /// </summary>
        public DocumentInfo()
        {
            this.BatchFields = new FieldCollection();
            this.DocumentFields = new FieldCollection();
            this.BatchAnnotations = new FieldCollection();
            this.Tables = new TableCollection();
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FieldCollection BatchFields { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FieldCollection DocumentFields { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FieldCollection BatchAnnotations { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TableCollection Tables { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentClass { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CreatedFileName { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute()]
    public class Field
    {
        public Field()
        {
        }

        /// <summary>
        /// Stores key as Name and value as Content; GetRRTs uses this form to pair each tag with
        /// its rendered value.
        /// </summary>
        public Field(string key, string value)
        {
            this.Name = key;
            this.Content = value;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Content { get; set; }
    }

    [System.Runtime.Serialization.CollectionDataContractAttribute()]
    public class FieldCollection : BaseCollection<Field>
    {

        public FieldCollection()
        {
        }
    }

    /// <summary>
    /// Describes one entry a table exposes: Tag holds the prefixed, "~"-terminated string from
    /// MakeRRTtag, Name the unprefixed name and Description a readable label.
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = @"This is metadata class of autostore service.")]
    public class RRT
    {
        /// <summary>
        /// Permanent defaults to true when omitted; GetRRTNames passes true explicitly for each of
        /// its six entries.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = @"This is metadata class of autostore service.")]
        public RRT(string tag, string name, string description, bool permanent = true)
        {
            this.Tag = tag;
            this.Name = name;
            this.Description = description;
            this.Permanent = permanent;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tag { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Permanent { get; set; }
    }

    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Table
    {
        /// <summary>
        /// Names the outer XML element and starts every entry name built by GetRRTNames and
        /// GetRRTs.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification="Its a member in a contract class.")]
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification="Reviewed.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tableName;

        /// <summary>
        /// Supplies the column names: the element name for each cell in the XML, the CSV header
        /// line, and the ColumnCount value.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification="Its a member in a contract class.")]
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification="Reviewed.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Row headerRow;

        /// <summary>
        /// Backing list for TableRows; RowCount and both renderers read it.
        /// </summary>
        private List<Row> tableRows;

        public Table()
        {
            this.tableRows = new List<Row>();
            this.headerRow = new Row();
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RowCount
        {
            get
            {
                return this.tableRows.Count;
            }

            // A DataMember property needs a setter, but any value assigned here is dropped, so the
            // count always follows tableRows.
            set
            {
                // Intentionally left blank
            }
        }

        /// <summary>
        /// Counts header items only, so a data row wider or narrower than the header leaves it
        /// unchanged.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ColumnCount
        {
            get
            {
                return this.headerRow.Count();
            }

            set
            {
                // Intentionally left blank
            }
        }

        /// <summary>
        /// The setter replaces the list itself; RowCount and both renderers then read the new list.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<Row> TableRows
        {
            get
            {
                return this.tableRows;
            }

            set
            {
                this.tableRows = value;
            }
        }

        /// <summary>
        /// Builds one element named after tableName, then one rowID element per data row holding
        /// one element per cell, each named by the header item at that index. Example: header
        /// [A,B], row [1,2], rowID "r", tableName "T" gives &lt;T&gt;, then
        /// &lt;r&gt;&lt;A&gt;1&lt;/A&gt;&lt;B&gt;2&lt;/B&gt;&lt;/r&gt;, then &lt;/T&gt;, one per
        /// line. Names are inserted as given; values are XML-escaped.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        public string getXMLRRT(string rowID) // tableRows are added to XML with tag "rowID"
        {
            string xmlFormat = string.Empty;

            xmlFormat = xmlFormat + "<" + this.tableName + ">" + System.Environment.NewLine;

            foreach (Row tableRow in this.tableRows)
            {
                xmlFormat = xmlFormat + "<" + rowID + ">";
                // Loops over this row's own cell count, so rows of different lengths produce
                // different numbers of cell elements.
                for (int i = 0; i < tableRow.Count(); i++)
                {
                    xmlFormat = xmlFormat + "<" + this.headerRow.GetItem(i) + ">";
                    // SecurityElement.Escape turns &, <, >, quotes and apostrophes into entities,
                    // so a cell a&b is written as a&amp;b.
                    xmlFormat += System.Security.SecurityElement.Escape(tableRow.GetItem(i));
                    xmlFormat = xmlFormat + "</" + this.headerRow.GetItem(i) + ">";
                }

                xmlFormat = xmlFormat + "</" + rowID + ">" + System.Environment.NewLine;
            }

            xmlFormat = xmlFormat + "</" + this.tableName + ">";

            return xmlFormat;
        }

        /// <summary>
        /// Writes semicolon-separated, double-quoted cells, and ends each line, the last one too,
        /// with Environment.NewLine; header = false drops the first line. Example: header [A,B] and
        /// one row [x, null] give "A";"B" and then "x";"", each followed by a newline.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        public string getCSVRRT(bool header = true)
        {
            string csvFormat = string.Empty;
            if (header == true)
            {
                for (int i = 0; i < this.headerRow.Count(); i++)
                {
                    // Header names are wrapped in quotes with no other change.
                    csvFormat = csvFormat + "\"" + this.headerRow.GetItem(i) + "\"";
                    if (i != this.headerRow.Count() - 1)
                    {
                        csvFormat += ";";
                    }
                }

                // With an empty header row and header = true, the output still begins with a lone
                // newline.
                csvFormat += System.Environment.NewLine;
            }

            foreach (Row tableRow in this.tableRows)
            {
                for (int i = 0; i < tableRow.Count(); i++)
                {
                    // Null cells become empty strings and embedded quotes are doubled, so a cell
                    // a"b is written as "a""b".
                    csvFormat = csvFormat + "\"" + (tableRow.GetItem(i) ?? string.Empty).Replace("\"", "\"\"") + "\"";
                    if (i != tableRow.Count() - 1)
                    {
                        csvFormat += ";";
                    }
                }

                csvFormat += System.Environment.NewLine;
            }

            return csvFormat;
        }

        /// <summary>
        /// Lists the six entry descriptors a table exposes. They match GetRRTs one to one in tag
        /// and order, because both build their tags with MakeRRTtag from the same suffixes.
        /// </summary>
        public List<RRT> GetRRTNames(string prefix)
        {
            return new List<RRT>
            {
                new RRT(
                    MakeRRTtag(prefix, this.tableName + ".TableName"),
                    this.tableName + ".TableName",
                    "Name of Document Table",
                    true),
                new RRT(
                    MakeRRTtag(prefix, this.tableName + ".RowCount"),
                    this.tableName + ".RowCount",
                    "Row Count of table",
                    true),
                new RRT(
                    MakeRRTtag(prefix, this.tableName + ".ColumnCount"),
                    this.tableName + ".ColumnCount",
                    "Column Count of table",
                    true),
                new RRT(
                    MakeRRTtag(prefix, this.tableName + ".XMLRows"),
                    this.tableName + ".XMLRows",
                    "Table in XML format",
                    true),
                new RRT(
                    MakeRRTtag(prefix, this.tableName + ".CSVRows"),
                    this.tableName + ".CSVRows",
                    "Table in CSV format",
                    true),
                new RRT(
                    MakeRRTtag(prefix, this.tableName + ".CSVwithoutHeader"),
                    this.tableName + ".CSVwithoutHeader",
                    "Table in CSV format without header",
                    true),
            };
        }

        /// <summary>
        /// Produces the contents for the six entries named by GetRRTNames, in the same order. With
        /// prefix "P." and tableName "T", the first tag is "P.T.TableName~" and its content is "T".
        /// Each call renders the XML and both CSV forms anew.
        /// </summary>
        public List<Field> GetRRTs(string prefix, string rowID = "rowID")
        {
            return new List<Field>
            {
                new Field(MakeRRTtag(prefix, this.tableName + ".TableName"), this.tableName),
                new Field(
                    MakeRRTtag(prefix, this.tableName + ".RowCount"),
                    this.RowCount.ToString()),
                new Field(
                    MakeRRTtag(prefix, this.tableName + ".ColumnCount"),
                    this.ColumnCount.ToString()),
                new Field(
                    MakeRRTtag(prefix, this.tableName + ".XMLRows"),
                    this.getXMLRRT(rowID)),
                new Field(
                    MakeRRTtag(prefix, this.tableName + ".CSVRows"),
                    this.getCSVRRT(true)),  // with header
                new Field(
                    MakeRRTtag(prefix, this.tableName + ".CSVwithoutHeader"),
                    this.getCSVRRT(false)),
            };
        }

        /// <summary>
        /// One line of string cells, used both as the header and as each data row.
        /// </summary>
        [System.Serializable()]
        [System.Runtime.Serialization.DataContractAttribute()]
        public class Row
        {
            [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification="Its a member in a contract class.")]
            [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification="Reviewed.")]
            [System.Runtime.Serialization.DataMemberAttribute()]
            public List<string> row;

            public Row()
            {
                this.row = new List<string>();
            }

            public void AddItem(string item)
            {
                this.row.Add(item);
            }

            public int Count()
            {
                return this.row.Count;
            }

            /// <summary>
            /// Indexes at or past the end return "-" instead of throwing; a negative index still
            /// reaches the list indexer, which throws ArgumentOutOfRangeException.
            /// </summary>
            public string GetItem(int index)
            {
                if (index < this.row.Count)
                {
                    return row[index];
                }
                else
                {
                    return "-";
                }
            }
        }

        /// <summary>
        /// Joins prefix and name with no separator and appends "~": prefix "X_" and name
        /// "T.RowCount" give "X_T.RowCount~".
        /// </summary>
        private static string MakeRRTtag(string prefix, string name)
        {
            return prefix + name + "~";
        }
    }
}
