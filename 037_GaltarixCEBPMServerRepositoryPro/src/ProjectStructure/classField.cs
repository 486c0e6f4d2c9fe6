/*
 * Wraps one <field> element of a project class and exposes its attributes as typed properties,
 * writing every change straight back into the element. A field is either read from existing XML or
 * built fresh from a name, guid and capture type, starting with a preset group of empty
 * attributes. Table fields also load one TableFieldColumn per distinct column name. Before
 * insertion into the project, PrepareElementForAddingItToTheProjectXml rewrites derived and table
 * data and reorders the attributes. GetParentField and IsOverridden compare this field with the
 * same-named field two element levels up.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    [DebuggerDisplay("Name = {Name}, Guid = {Guid}, Derived = {IsDerived}")]
    internal class ClassField
    {
        /// <summary>
        /// Every XML-backed property reads and writes this element; TableFieldColumns and Position
        /// live only on the object.
        /// </summary>
        private readonly XElement _fieldElement;
        public string Name
        {
            get { return _fieldElement.Attribute("name")?.Value; }
            set { _fieldElement.SetAttributeValue("name", value); }
        }

        public Guid Guid
        {
            get
            {
                Guid result;
                // A missing attribute, or text that Guid.TryParse rejects, throws
                // InvalidProjectXmlException naming the field.
                if ((_fieldElement.Attribute("guid") == null || !Guid.TryParse(_fieldElement.Attribute("guid")?.Value, out result)))
                {
                    throw new InvalidProjectXmlException("The guid attribute of the class field " + Name + " is invalid.");
                }
                return result;
            }
            set
            {
                // The text produced by GuidFormatter.FormatGuidToKTA must parse with
                // Guid.TryParse, or the getter throws when it reads the value back.
                _fieldElement.SetAttributeValue("guid", GuidFormatter.FormatGuidToKTA(value));
            }
        }

        public string DisplayName
        {
            get { return _fieldElement.Attribute("dname") != null ? _fieldElement.Attribute("dname").Value : string.Empty; }
            set { _fieldElement.SetAttributeValue("dname", value); }
        }

        public string FieldGroupName
        {
            get { return _fieldElement.Attribute("gname") != null ? _fieldElement.Attribute("gname").Value : string.Empty; }
            set { _fieldElement.SetAttributeValue("gname", value); }
        }

        public string Description
        {
            get { return _fieldElement.Attribute("descr") != null ? _fieldElement.Attribute("descr").Value : string.Empty; }
            set { _fieldElement.SetAttributeValue("descr", value); }
        }

        public KttFieldType Type
        {
            get { return GetFieldType(); }
            // Stores the numeric enum value, which GetFieldType parses back with Enum.Parse.
            set { _fieldElement.SetAttributeValue("type", (int)value); }
        }

        public bool IsDerived
        {
            get { return (_fieldElement.Attribute("derived") != null) && (_fieldElement.Attribute("derived").Value == "1"); }
            // False removes the derived attribute instead of writing "0". Either way the getter,
            // which accepts only "1", reads false.
            set { _fieldElement.SetAttributeValue("derived", value ? "1" : null); }
        }

        public bool MonitorForAutomaticOnlineLearning
        {
            get { return (_fieldElement.Attribute("autotra") != null) && (_fieldElement.Attribute("autotra").Value == "1"); }
            // Unlike IsDerived, false writes "0" here, and the same holds for AlwaysValid and
            // ManualConfirmationRequired.
            set { _fieldElement.SetAttributeValue("autotra", value ? "1" : "0"); }
        }

        public bool IsOverridden
        {
            get
            {
                // Only AlwaysValid and ManualConfirmationRequired are compared. A field with no
                // same-named parent is never overridden.
                ClassField parentField = GetParentField();
                return ((parentField != null) && 
                    ((AlwaysValid != parentField.AlwaysValid) || (ManualConfirmationRequired != parentField.ManualConfirmationRequired)));
            }
        }

        public bool AlwaysValid
        {
            get { return (_fieldElement.Attribute("alwval") != null) && (_fieldElement.Attribute("alwval").Value == "1"); }
            set { _fieldElement.SetAttributeValue("alwval", value ? "1" : "0"); }
        }

        public bool ManualConfirmationRequired
        {
            get { return _fieldElement.Attribute("confirm") != null && (_fieldElement.Attribute("confirm").Value == "1"); }
            set { _fieldElement.SetAttributeValue("confirm", value ? "1" : "0"); }
        }

        public string TableModelName
        {
            get
            {
                // Missing tablemod or tmGuid attributes read as empty strings rather than null.
                if (_fieldElement.Attribute("tablemod") == null)
                {
                    return string.Empty;
                }
                return _fieldElement.Attribute("tablemod")?.Value;
            }
        }
        public string TableModelGuid
        {
            get
            {
                if (_fieldElement.Attribute("tmGuid") == null)
                {
                    return string.Empty;
                }
                return _fieldElement.Attribute("tmGuid")?.Value;
            }
            set { _fieldElement.SetAttributeValue("tmGuid", value); }
        }

        public System.Collections.ObjectModel.Collection<TableFieldColumn> TableFieldColumns { get; set; }

        public int Position { get; set; }

        public ClassField(XElement fieldElement)
        {
            // The XName comparison with "field" matches only an element of that name that has no
            // namespace.
            if (fieldElement.Name != "field")
            {
                throw new InvalidProjectXmlException("A ClassField instance can only be created from a XElement of type field.");
            }
            _fieldElement = fieldElement;
            // Columns are loaded only for table fields; for other types TableFieldColumns stays
            // null.
            if (Type == KttFieldType.FieldTypeTable)
            {
                InitializeTableColumns();
            }
        }

        public ClassField(string name, Guid guid, CaptureFieldType captureFieldType)
        {
            // New elements start with version 2 and several attributes preset to empty strings,
            // before the property setters below add name, guid, derived, type, dname and descr.
            _fieldElement = new XElement("field");
            _fieldElement.SetAttributeValue("version", "2");
            _fieldElement.SetAttributeValue("gname", string.Empty);
            _fieldElement.SetAttributeValue("locator", string.Empty);
            _fieldElement.SetAttributeValue("locsubf", string.Empty);
            _fieldElement.SetAttributeValue("tmGuid", string.Empty);
            _fieldElement.SetAttributeValue("defres", string.Empty);
            _fieldElement.SetAttributeValue("fldfrmt", string.Empty);

            Name = name;
            Guid = guid;
            IsDerived = false;
            // A Key capture type becomes a key field; every other capture type becomes a simple
            // field.
            Type = captureFieldType == CaptureFieldType.Key ? KttFieldType.FieldTypeKeyField : KttFieldType.FieldTypeSimpleField;
            DisplayName = string.Empty; 
            Description = string.Empty;

            if (Type == KttFieldType.FieldTypeTable)
            {
                InitializeTableColumns();
            }
        }

        public void SetVerificationMode(FieldVerificationMode verificationMode)
        {
            _fieldElement.SetAttributeValue("verMod", (int)verificationMode);
        }

        private void InitializeTableColumns()
        {
            TableFieldColumns = new Collection<TableFieldColumn>();
            // Collects every colname element under the field, keeps each distinct text once, and
            // builds a column from the field element and that name. For example, colname values A,
            // B, A produce two columns.
            foreach (string colName in _fieldElement.Descendants().Where(x => x.Name == "colname").Select(x => x.Value).Distinct())
            {
                TableFieldColumns.Add(new TableFieldColumn(_fieldElement, colName));
            }
        }

        public void PrepareElementForAddingItToTheProjectXml()
        {
            // For derived fields, RemoveInheritedAttributes clears the dname attribute, which is
            // the only attribute it removes.
            if (IsDerived)
            {
                RemoveInheritedAttributes();
            }

            // Table fields get their colvalid and confirm child elements rebuilt from
            // TableFieldColumns, so that collection must be set for them.
            if (Type == KttFieldType.FieldTypeTable)
            {
                AddTableColumnElements();
            }

            // Attribute order is fixed last, after all other edits to the element.
            ElementCorrection.FixAttributeOrder(_fieldElement, ElementCorrection.FieldAttrOrder);
        }

        public XElement GetElement()
        {
            return _fieldElement;
        }

        /// <summary>
        /// Mutates and returns the same element rather than a copy, so the project XML and this
        /// object share it afterwards.
        /// </summary>
        public XElement GetElementPreparedForInsertionIntoTheProject()
        {
            PrepareElementForAddingItToTheProjectXml();
            return _fieldElement;
        }

        public ClassField GetParentField()
        {
            // Goes up two levels from the field element and searches that ancestor's direct field
            // children for the first one with the same name, so the field must be attached at
            // least two levels deep. Each candidate is wrapped in a new ClassField, which also
            // loads table columns for table fields.
            return _fieldElement.Parent.Parent.Elements("field").Select(x => new ClassField(x)).FirstOrDefault(f => f.Name == Name);
        }

        private void AddTableColumnElements()
        {
            // Existing colvalid and confirm elements are removed first, so repeated preparation
            // does not duplicate them. One element is then added for each column flagged always
            // valid and for each column flagged for confirmation.
            _fieldElement.Descendants("colvalid").Remove();
            _fieldElement.Descendants("confirm").Remove();
            foreach (TableFieldColumn tableFieldColumn in TableFieldColumns.Where(t => t.AlwaysValid))
            {
                _fieldElement.Add(tableFieldColumn.GetAlwaysValidElement());
            }
            foreach (TableFieldColumn tableFieldColumn in TableFieldColumns.Where(t => t.ManualConfirmationRequired))
            {
                _fieldElement.Add(tableFieldColumn.GetManualConfirmationRequiredElement());
            }
        }

        private void RemoveInheritedAttributes()
        {
            _fieldElement.SetAttributeValue("dname", null);
        }

        private KttFieldType GetFieldType()
        {
            XAttribute typeAttribute = _fieldElement.Attribute("type");
            // A missing type attribute means a simple field.
            if (typeAttribute == null)
            {
                return KttFieldType.FieldTypeSimpleField;
            }

            try
            {
                // Enum.Parse accepts member names or numbers, and a number with no matching member
                // still casts through. Empty or unknown text raises ArgumentException and an
                // out-of-range number raises OverflowException; both are rethrown as
                // InvalidProjectXmlException.
                return (KttFieldType)Enum.Parse(typeof(KttFieldType), typeAttribute.Value);
            }
            catch (ArgumentException e)
            {
                throw new InvalidProjectXmlException($"Failure while parsing the xml value for the field type {typeAttribute.Value} of field {_fieldElement}", e);
            }
            catch (OverflowException e)
            {
                throw new InvalidProjectXmlException($"Failure while parsing the xml value '{typeAttribute.Value}' for the field type of field {_fieldElement}", e);
            }
        }
    }
}
