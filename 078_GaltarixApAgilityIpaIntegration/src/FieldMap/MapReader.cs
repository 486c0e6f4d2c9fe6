/*
 * Loads the XML field map on first access and turns each section's property elements into
 * FieldDefinition objects. Root reads the file once. Each section property then caches a query
 * over the child element named after that section, and an absent section gives an empty list. Type
 * attributes become FieldType values, defaulting to Text. GetAllHeaderFields and GetAllLineFields
 * combine sections by field name: the first definition seen is kept, and a warning is traced when
 * a later one with the same name maps to another column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Galtarix.ApAgility.IpaIntegration.FieldMap
{
    public class MapReader
    {
        /// <summary>
        /// Section names are looked up as children of the loaded root element, so document-level
        /// fields come from a child element named "root", not from the root element itself.
        /// </summary>
        private const string RootTagName = "root";
        private const string HeaderTagName = "header";
        private const string LineTagName = "lines";
        private const string TaxTagName = "taxLines";
        private const string GlLineTagName = "glLines";

        private const string PropertyTagName = "property";

        private const string NameAttributeName = "name";
        private const string ColumnAttributeName = "column";
        private const string DependsOnAttributeName = "dependsOn";
        private const string DocumentFieldAttributeName = "field";
        private const string TagNameAttributeName = "tag";
        private const string TypeAttributeName = "type";

        private const string AmountFieldType = "amount";
        private const string DateFieldType = "date";
        private const string IntFieldType = "int";

        private readonly string fileName;
        private XElement root;
        /// <summary>
        /// Each cache holds the deferred query from GetSectionFields rather than a materialised
        /// list, so every enumeration builds fresh FieldDefinition objects from the XML.
        /// </summary>
        private IEnumerable<FieldDefinition> rootFields;
        private IEnumerable<FieldDefinition> headerFields;
        private IEnumerable<FieldDefinition> lineFields;
        private IEnumerable<FieldDefinition> taxFields;
        private IEnumerable<FieldDefinition> glLineFields;

        public MapReader(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Gets root element
        /// </summary>
        public XElement Root
        {
            // The file is loaded on first access, not in the constructor, so a missing or
            // malformed file only throws here; SetLineInfo keeps line positions on the loaded
            // nodes.
            get { return root ?? (root = XElement.Load(fileName, LoadOptions.SetLineInfo)); }
        }

        /// <summary>
        /// Gets IPA document-level fields
        /// </summary>
        public IEnumerable<FieldDefinition> RootFields
        {
            get { return rootFields ?? (rootFields = GetSectionFields(RootTagName)); }
        }

        /// <summary>
        /// Gets header fields
        /// </summary>
        public IEnumerable<FieldDefinition> HeaderFields
        {
            get { return headerFields ?? (headerFields = GetSectionFields(HeaderTagName)); }
        }

        /// <summary>
        /// Gets line fields
        /// </summary>
        public IEnumerable<FieldDefinition> LineFields
        {
            get { return lineFields ?? (lineFields = GetSectionFields(LineTagName)); }
        }

        /// <summary>
        /// Gets tax line fields
        /// </summary>
        public IEnumerable<FieldDefinition> TaxFields
        {
            get { return taxFields ?? (taxFields = GetSectionFields(TaxTagName)); }
        }

        /// <summary>
        /// Gets GL line fields
        /// </summary>
        public IEnumerable<FieldDefinition> GlLineFields
        {
            get { return glLineFields ?? (glLineFields = GetSectionFields(GlLineTagName)); }
        }

        /// <summary>
        /// Gets all header fields, including root fields
        /// </summary>
        public IEnumerable<FieldDefinition> GetAllHeaderFields()
        {
            // Root fields are merged first, so a root definition wins over a header definition
            // with the same name.
            return MergeDefinitions(RootFields, HeaderFields);
        }

        /// <summary>
        /// Gets all line fields, including tax and GL lines
        /// </summary>
        public IEnumerable<FieldDefinition> GetAllLineFields()
        {
            // Item line definitions win over tax definitions, and tax over GL definitions, when
            // they share a name.
            return MergeDefinitions(LineFields, TaxFields, GlLineFields);
        }

        private IEnumerable<FieldDefinition> GetSectionFields(string section)
        {
            IEnumerable<FieldDefinition> fields = null;

            var sectionRoot = Root.Element(section);
            if (sectionRoot != null)
            {
                // Deferred: attributes are read each time the result is enumerated, and missing
                // attributes become null through the explicit string cast.
                fields = sectionRoot.Elements(PropertyTagName).Select(e => new FieldDefinition
                {
                    Name = (string)e.Attribute(NameAttributeName),
                    Column = (string)e.Attribute(ColumnAttributeName),
                    DependsOn = (string)e.Attribute(DependsOnAttributeName),
                    DocumentField = (string)e.Attribute(DocumentFieldAttributeName),
                    TagName = (string)e.Attribute(TagNameAttributeName),
                    Type = ConvertFieldType((string)e.Attribute(TypeAttributeName))
                });
            }
            else
            {
                fields = new List<FieldDefinition>();
            }

            return fields;
        }

        /// <summary>
        /// Matches the type attribute case-insensitively, e.g. "Amount" gives Amount; null or any
        /// unrecognised text gives Text.
        /// </summary>
        private FieldType ConvertFieldType(string type)
        {
            var t = FieldType.Text;
            if (type != null)
            {
                if (type.Equals(AmountFieldType, StringComparison.InvariantCultureIgnoreCase))
                {
                    t = FieldType.Amount;
                }
                else if (type.Equals(DateFieldType, StringComparison.InvariantCultureIgnoreCase))
                {
                    t = FieldType.Date;
                }
                else if (type.Equals(IntFieldType, StringComparison.InvariantCultureIgnoreCase))
                {
                    t = FieldType.Int;
                }
            }
            return t;
        }

        /// <summary>
        /// Every Name must be non-null, since Dictionary.TryGetValue throws ArgumentNullException
        /// on a null key.
        /// </summary>
        private IEnumerable<FieldDefinition> MergeDefinitions(params IEnumerable<FieldDefinition>[] parts)
        {
            var map = new Dictionary<string, FieldDefinition>();
            foreach (var part in parts)
            {
                foreach (var fieldCfg in part)
                {
                    FieldDefinition exists;
                    if (map.TryGetValue(fieldCfg.Name, out exists))
                    {
                        // A duplicate never replaces the earlier definition, even when the columns
                        // differ; only a trace warning is written.
                        if (fieldCfg.Column != exists.Column)
                        {
                            System.Diagnostics.Trace.TraceWarning(string.Format("Duplicating definitions for field '{0}' mapped to different columns.", fieldCfg.Name));
                        }
                    }
                    else
                    {
                        map.Add(fieldCfg.Name, fieldCfg);
                    }
                }
            }
            return map.Values;
        }
    }
}
