/*
 * Reads and partly writes the settings of a fuzzy-search database that are kept as attributes and
 * children of a <dtbase> XML element. The constructor checks the node and keeps it along with its
 * optional <host> child. Every property reads those elements on each access, so nothing is cached
 * and changes made elsewhere to the XML show up at once. Type, derived from the dbTyp attribute,
 * steers Name, Host and Port, which answer differently for local and remote databases. Fields are
 * read either from indexed field/ftype attributes counted by fcount or from nested dbColumn
 * elements, and are written back only in the indexed form.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using DalsaTix.Core.Model.Forms.Events;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    internal class FuzzyDatabase
    {
        private const string EncryptionTag = "!@#030#@!";

        /// <summary>
        /// Defining TRACE at the top of the file keeps the TraceEvent calls made through this
        /// source compiled in, because those calls are conditional on that symbol.
        /// </summary>
        private static readonly TraceSource TraceSource = Logger.GetTransConfLogger().Source;

        /// <summary>
        /// This is null when the &lt;dtbase&gt; node has no &lt;host&gt; child. ExecutionMode
        /// checks for that, while Host and Port read it whenever Type is not local.
        /// </summary>
        private readonly XElement _databaseHost;
        private readonly XElement _databaseSetting;

        public FuzzyDatabase(XElement fuzzyDatabaseNode)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 1, "Creating an object of class FuzzyDatabase.");
            // Only the local name is compared, so a <dtbase> in any XML namespace is accepted. A
            // null or differently named node is logged as a warning and rejected with
            // InvalidProjectXmlException.
            if (fuzzyDatabaseNode == null || fuzzyDatabaseNode.Name.LocalName != "dtbase")
            {
                TraceSource.TraceEvent(TraceEventType.Warning, 1, "FuzzyDatabase: The initialization parameter must be a <{0}> node in the xml.", "dtbase");
                throw new InvalidProjectXmlException("The initialization parameter must be a <dtbase> node in the xml.");
            }
            _databaseSetting = fuzzyDatabaseNode;
            _databaseHost = _databaseSetting.Element("host");
        }

        public bool IsFuzzyDatabase
        {
            // True for both local and remote types. Any dbTyp value other than a missing one, "0",
            // "4" or "2" yields UndefinedDatabase and makes this false.
            get { return Type == DatabaseType.LocalFuzzyDatabase || Type == DatabaseType.RemoteFuzzyDatabase; }
        }

        public DatabaseType Type
        {
            get
            {
                XAttribute attrType = _databaseSetting.Attribute("dbTyp");
                // A missing dbTyp counts as local, as do "0" and "4". For example, dbTyp="1" or
                // "3" falls through to UndefinedDatabase.
                if (attrType == null || attrType.Value == "0" || attrType.Value == "4")
                {
                    return DatabaseType.LocalFuzzyDatabase;
                }
                if (attrType.Value == "2")
                {
                    return DatabaseType.RemoteFuzzyDatabase;
                }
                return DatabaseType.UndefinedDatabase;
            }
        }

        public bool IsFilterable
        {
            // Uses the same type test as IsFuzzyDatabase, so both give the same answer for every
            // dbTyp.
            get { return Type == DatabaseType.LocalFuzzyDatabase || Type == DatabaseType.RemoteFuzzyDatabase; }
        }

        public string Name
        {
            get
            {
                // Local databases are named by their name attribute (DisplayName) and remote ones
                // by DBName. An undefined type gives null rather than an empty string.
                switch (Type)
                {
                    case DatabaseType.LocalFuzzyDatabase:
                        return DisplayName;
                    case DatabaseType.RemoteFuzzyDatabase:
                        return DatabaseName;
                    default:
                        return null;
                }
            }
        }

        public string DisplayName
        {
            get
            {
                XAttribute attrName = _databaseSetting.Attribute("name");
                return attrName != null ? attrName.Value : string.Empty;
            }
        }

        public Collection<DatabaseField> DatabaseFields
        {
            get
            {
                // Two layouts exist. With an fcount attribute, fields come from indexed attributes
                // field0/ftype0, field1/ftype1 and so on; without it, they come from nested
                // dbColumn elements.
                XAttribute attrFieldCount = _databaseSetting.Attribute("fcount");
                if (attrFieldCount == null)
                {
                    return GetNodeBasedDatabaseFields();
                }

                // Each get builds a new collection, so adding to or removing from it changes
                // nothing in the XML until it is assigned back through the setter.
                var fields = new Collection<DatabaseField>();
                int fieldCount;
                // An fcount that is not an integer yields an empty collection instead of falling
                // back to the node-based layout. A zero or negative count also yields no fields,
                // since the loop never runs.
                if (!int.TryParse(attrFieldCount.Value, out fieldCount))
                {
                    return fields;
                }
                for (int index = 0; index < fieldCount; index++)
                {
                    DatabaseField field = GetFieldForIndex(index);
                    fields.Add(field);
                }
                return fields;
            }
            set
            {
                // Writing fcount switches later reads to the indexed layout, even when dbColumns
                // elements are still present. Example: assigning two fields sets fcount="2",
                // field0, field1 and their ftype attributes, and the getter then reads back
                // exactly those two.
                Collection<DatabaseField> fields = value;
                _databaseSetting.SetAttributeValue("fcount", fields.Count);
                for (int index = 0; index < fields.Count; index++)
                {
                    SetFieldAttributes(fields[index], index);
                }
            }
        }

        private Collection<DatabaseField> GetNodeBasedDatabaseFields()
        {
            var fields = new Collection<DatabaseField>();
            // Searches all descendants, not just direct children, for dbColumns containers, then
            // every dbColumn under each one. The text content of each column becomes the field
            // name.
            List<XElement> columnsElements = _databaseSetting.Descendants("dbColumns").ToList();
            if (columnsElements.Any())
            {
                foreach (XElement column in columnsElements.Descendants("dbColumn"))
                {
                    bool isFilterable = GetIsFilterableAttribute(column);
                    FieldType fieldType = GetFieldTypeAttribute(column);
                    // Columns whose type parses as NotOnDocument are marked hidden; Date and
                    // Default columns stay visible.
                    fields.Add(new DatabaseField
                    {
                        Name = column.Value,
                        IsFilterable = isFilterable,
                        Hidden = fieldType == FieldType.NotOnDocument
                    });
                }
            }
            return fields;
        }

        private static bool GetIsFilterableAttribute(XElement columnXNode)
        {
            XAttribute attrFilterable = columnXNode.Attribute("isFilterable");
            // Only the exact value "1" enables filtering. Values such as "true", or a missing
            // attribute, give false.
            return attrFilterable != null && attrFilterable.Value == "1";
        }

        private static FieldType GetFieldTypeAttribute(XElement columnXNode)
        {
            XAttribute attrType = columnXNode.Attribute("type");
            FieldType fieldType;
            // Enum.TryParse accepts names such as "Date" and numbers such as "2". A number with no
            // enum member, e.g. "7", still parses and is returned as is, while anything
            // unparseable becomes Default.
            if (attrType != null && Enum.TryParse(attrType.Value, out fieldType))
            {
                return fieldType;
            }
            return FieldType.Default;
        }

        public FuzzyDatabaseHost Host
        {
            get
            {
                // Local databases have no host, so this returns null and the setter ignores
                // assignments. For other types, a new FuzzyDatabaseHost is built from the <host>
                // element on each get.
                if (Type == DatabaseType.LocalFuzzyDatabase)
                {
                    return null;
                }
                XAttribute attrHostName = _databaseHost.Attribute("name");
                var host = new FuzzyDatabaseHost { HostName = attrHostName == null ? string.Empty : attrHostName.Value };
                // Takes the first Credentials element found anywhere under <host>. Without one,
                // host.Credentials is left unassigned.
                XElement credentialsElement = _databaseHost.Descendants("Credentials").FirstOrDefault();
                if (credentialsElement != null)
                {
                    host.Credentials = GetCredentials(credentialsElement);
                }
                return host;
            }
            set
            {
                // Assignments are ignored for local databases. A null value removes the name
                // attribute, and credentials on the passed host are not written.
                if (Type == DatabaseType.LocalFuzzyDatabase)
                {
                    return;
                }
                // Stores the host name under the "name" attribute the getter reads.
                _databaseHost.SetAttributeValue("name", value == null ? null : value.HostName);
            }
        }

        private Credentials GetCredentials(XElement credentialsNode)
        {
            // Expects both the Password and UserName attributes on the node and returns their
            // values without any transformation.
            string password = credentialsNode.Attribute("Password").Value;
            string userName = credentialsNode.Attribute("UserName").Value;
            return new Credentials { Password = password, UserName = userName };
        }

        public int Port
        {
            get
            {
                // Local databases report port 0. Otherwise a missing or non-numeric port attribute
                // falls back to 22000, e.g. port="abc" gives 22000 while port="23000" gives 23000.
                if (Type == DatabaseType.LocalFuzzyDatabase)
                {
                    return 0;
                }
                XAttribute attrPort = _databaseHost.Attribute("port");
                int port;
                if (attrPort == null || !int.TryParse(attrPort.Value, out port))
                {
                    return 22000;
                }
                return port;
            }
        }

        public int ExecutionMode
        {
            get
            {
                XAttribute attrMode = null;
                // Unlike Host and Port, this checks for a missing <host> element and answers for
                // any type. Without a parseable mode attribute it returns 255.
                if (_databaseHost != null)
                {
                    attrMode = _databaseHost.Attribute("mode");
                }
                int mode;
                if (attrMode == null || !int.TryParse(attrMode.Value, out mode))
                {
                    return 255;
                }
                return mode;
            }
        }

        internal bool TabAsDelimiter
        {
            get
            {
                XAttribute attrTab = _databaseSetting.Attribute("deltab");
                // Only deltab="1" turns tab delimiting on.
                return attrTab != null && attrTab.Value == "1";
            }
        }

        internal string DelimiterCharacters
        {
            get
            {
                // This property, WordSeperationCharacters and RemovedCharacters all return an
                // empty string when their attribute is missing, so an absent attribute reads the
                // same as an empty one.
                XAttribute attrDelimiters = _databaseSetting.Attribute("delchar");
                return attrDelimiters != null ? attrDelimiters.Value : string.Empty;
            }
        }

        public string WordSeperationCharacters
        {
            get
            {
                XAttribute attrSeparators = _databaseSetting.Attribute("adddelc");
                return attrSeparators != null ? attrSeparators.Value : string.Empty;
            }
        }

        internal string RemovedCharacters
        {
            get
            {
                XAttribute attrRemoved = _databaseSetting.Attribute("remchar");
                return attrRemoved != null ? attrRemoved.Value : string.Empty;
            }
        }

        private string DatabaseName
        {
            get
            {
                XAttribute attrDatabaseName = _databaseSetting.Attribute("DBName");
                return attrDatabaseName != null ? attrDatabaseName.Value : string.Empty;
            }
        }

        public bool IgnoreCase
        {
            // Case is ignored unless an igncase attribute exists at all. Its value is never
            // inspected, so igncase="0" and igncase="1" both make this false.
            get { return _databaseSetting.Attribute("igncase") == null; }
        }

        public List<SubstitutionPair> SubstitutionPairs
        {
            get
            {
                var pairs = new List<SubstitutionPair>();
                // Each SubPair descendant yields one pair, in document order. A missing Search or
                // SubStr attribute leaves that text null, and the list is rebuilt on every get and
                // never written back.
                foreach (XElement pairElement in _databaseSetting.Descendants("SubPair"))
                {
                    var pair = new SubstitutionPair
                    {
                        SearchText = pairElement.Attribute("Search")?.Value,
                        ReplaceText = pairElement.Attribute("SubStr")?.Value
                    };
                    pairs.Add(pair);
                }
                return pairs;
            }
        }

        private void SetFieldAttributes(DatabaseField databaseField, int fieldIndex)
        {
            // Attribute names are the prefix plus the zero-based index, e.g. index 3 writes field3
            // and ftype3.
            string fieldAttributeName = string.Format("{0}{1}", "field", fieldIndex);
            string typeAttributeName = string.Format("{0}{1}", "ftype", fieldIndex);
            _databaseSetting.SetAttributeValue(fieldAttributeName, databaseField.Name);
            // Hidden fields store 2, the numeric value of NotOnDocument. Other fields have ftype
            // removed, so GetFieldForIndex reads them back as Default.
            if (databaseField.Hidden)
            {
                _databaseSetting.SetAttributeValue(typeAttributeName, (int)FieldType.NotOnDocument);
                return;
            }
            _databaseSetting.SetAttributeValue(typeAttributeName, null);
        }

        private DatabaseField GetFieldForIndex(int fieldIndex)
        {
            string fieldAttributeName = string.Format("{0}{1}", "field", fieldIndex);
            string typeAttributeName = string.Format("{0}{1}", "ftype", fieldIndex);
            FieldType fieldType;
            // A missing or unparseable ftype means Default. The field attribute for the index must
            // exist, because its Value is read directly.
            if (_databaseSetting.Attribute(typeAttributeName) == null || !Enum.TryParse(_databaseSetting.Attribute(typeAttributeName).Value, out fieldType))
            {
                fieldType = FieldType.Default;
            }
            return new DatabaseField
            {
                Name = _databaseSetting.Attribute(fieldAttributeName).Value,
                Hidden = fieldType == FieldType.NotOnDocument
            };
        }

        /// <summary>
        /// Matches the dbTyp numbers read by Type, except that "4" also maps to LocalFuzzyDatabase
        /// and -1 stands for every unrecognised dbTyp.
        /// </summary>
        public enum DatabaseType
        {
            UndefinedDatabase = -1,
            LocalFuzzyDatabase = 0,
            RemoteFuzzyDatabase = 2
        }

        /// <summary>
        /// NotOnDocument (2) is the value SetFieldAttributes writes for hidden fields, and the only
        /// value that marks a field hidden when read.
        /// </summary>
        public enum FieldType
        {
            Default = 0,
            Date = 1,
            NotOnDocument = 2
        }
    }
}
