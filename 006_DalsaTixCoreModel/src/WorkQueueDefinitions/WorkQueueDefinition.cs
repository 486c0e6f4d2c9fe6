/*
 * Models a work type and converts it to and from a workqueuedefinitions XML element. ConvertToXml
 * writes id, name, metadata, an optional category and one field element per field; ConvertFromXml
 * reads the same child names back, so the two must change together. Id, Name and LastModifiedOn
 * forward to Identity, which Initialize creates both in the constructor and before data contract
 * deserialization. GetLocalisationStrings keys each field's display name by its position.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    /// <summary>
    /// A work type: the fields a job of the type carries, its category, metadata and access.
    /// </summary>
    [DataContract]
    public class WorkQueueDefinition : IXmlConvertible
    {
        public WorkQueueDefinition()
        {
            // The same Initialize runs before deserialization, so both paths start with the same
            // non-null members.
            this.Initialize();
        }

        [DataMember]
        public WorkQueueDefinitionIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        [DataMember]
        public WorkQueueDefinitionFieldCollection Fields { get; set; }

        [DataMember]
        public string Metadata { get; set; }

        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        [DataMember]
        public PermissionType ResourcePermissionType { get; set; }

        /// <summary>
        /// The id of the work type (its identity's).
        /// </summary>
        public string Id
        {
            // Goes through Identity, so if Identity has been set to null this throws.
            get { return this.Identity.Id; }
            set { this.Identity.Id = value; }
        }

        /// <summary>
        /// The name of the work type (its identity's).
        /// </summary>
        public string Name
        {
            get { return this.Identity.Name; }
            set { this.Identity.Name = value; }
        }

        /// <summary>
        /// When the work type was last changed (its identity's).
        /// </summary>
        public DateTime LastModifiedOn
        {
            get { return this.Identity.LastModifiedOn; }
            set { this.Identity.LastModifiedOn = value; }
        }

        /// <summary>
        /// Reads the work type a process export carries (the workqueuedefinitions element).
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            XPathNavigator node = xmlData.XmlNode;
            // ReadText yields an empty string for a missing element, so an export without an id
            // reads back as "" rather than null.
            this.Id = ReadText(node, "id");
            this.Name = ReadText(node, "name");
            this.Metadata = ReadText(node, "metadata");
            // A category is built only when an id is present; otherwise CategoryIdentity is left
            // unchanged, which is null on a fresh instance because Initialize does not create it.
            string categoryId = ReadText(node, "categoryid");
            if (!string.IsNullOrEmpty(categoryId))
            {
                this.CategoryIdentity = new CategoryIdentity(categoryId, ReadText(node, "categoryname"));
            }

            // Replaces any existing fields, so reading into a used instance does not append to its
            // old fields.
            this.Fields = new WorkQueueDefinitionFieldCollection();
            // Relative path, so xmlData.XmlNode must be positioned on the element that holds the
            // fields child.
            XPathNodeIterator fields = node.Select("fields/field");
            while (fields.MoveNext())
            {
                XPathNavigator field = fields.Current;
                // Convert.ToInt16 on the empty string from a missing element throws
                // FormatException, and values beyond the short range throw OverflowException; "3"
                // in position reads as 3. The fieldtype integer is cast to VariableType unchecked,
                // so unknown numbers pass through.
                this.Fields.Add(new WorkQueueDefinitionField
                {
                    Position = Convert.ToInt16(ReadText(field, "position"), CultureInfo.InvariantCulture),
                    Name = ReadText(field, "name"),
                    DisplayName = ReadText(field, "displayname"),
                    FieldType = (VariableType)Convert.ToInt32(ReadText(field, "fieldtype"), CultureInfo.InvariantCulture),
                    DefaultValue = ReadText(field, "defaultvalue"),
                    Scope = Convert.ToInt16(ReadText(field, "scope"), CultureInfo.InvariantCulture)
                });
            }

            return this;
        }

        /// <summary>
        /// Writes the work type into a process export: its identity, category, metadata and fields.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            XmlDocument document = existingXmlData.Document;
            XmlElement root = document.CreateElement("workqueuedefinitions");
            // AppendText writes null as an empty element, so a null Metadata reads back as "".
            AppendText(root, "id", this.Id);
            AppendText(root, "name", this.Name);
            AppendText(root, "metadata", this.Metadata);
            // With no category nothing is written. A category whose Id is empty is written but
            // skipped on reading, so it does not round-trip.
            if (this.CategoryIdentity != null)
            {
                AppendText(root, "categoryid", this.CategoryIdentity.Id);
                AppendText(root, "categoryname", this.CategoryIdentity.Name);
            }

            XmlElement fields = document.CreateElement("fields");
            // Relies on Fields being non-null, which Initialize ensures unless a caller assigns
            // null.
            foreach (WorkQueueDefinitionField field in this.Fields)
            {
                XmlElement fieldElement = document.CreateElement("field");
                // Written with the invariant culture to match the invariant parse in
                // ConvertFromXml.
                AppendText(fieldElement, "position", field.Position.ToString(CultureInfo.InvariantCulture));
                AppendText(fieldElement, "name", field.Name);
                AppendText(fieldElement, "displayname", field.DisplayName);
                // The enum goes out as its integer value, the form the cast in ConvertFromXml
                // expects.
                AppendText(fieldElement, "fieldtype", ((int)field.FieldType).ToString(CultureInfo.InvariantCulture));
                AppendText(fieldElement, "defaultvalue", field.DefaultValue);
                AppendText(fieldElement, "scope", field.Scope.ToString(CultureInfo.InvariantCulture));
                fields.AppendChild(fieldElement);
            }

            root.AppendChild(fields);
            // The element is created by the document but never inserted into it; the result
            // travels only as the Xml string.
            existingXmlData.Xml = root.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Returns the child's full text value, or an empty string when no child of that name
        /// exists.
        /// </summary>
        private static string ReadText(XPathNavigator node, string name)
        {
            XPathNavigator child = node.SelectSingleNode(name);
            return child == null ? string.Empty : child.Value;
        }

        private static void AppendText(XmlElement parent, string name, string text)
        {
            // Created through the parent's own document so it can be appended to that parent.
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = text ?? string.Empty;
            parent.AppendChild(element);
        }

        /// <summary>
        /// The texts of the work type to translate: its name and each field's display name.
        /// </summary>
        public LocalisedStringCollection GetLocalisationStrings()
        {
            LocalisedStringCollection localisedStrings = new LocalisedStringCollection();
            // Reads Identity.Name directly, the same value the Name property returns.
            localisedStrings.Add(new LocalisedString { Id = "WORKTYPE_NAME", Value = this.Identity.Name });
            foreach (WorkQueueDefinitionField field in this.Fields)
            {
                // Position 3 gives the id "WORKTYPE_FIELD_3"; two fields sharing a position give
                // the same id.
                localisedStrings.Add(new LocalisedString { Id = "WORKTYPE_FIELD_" + field.Position.ToString(CultureInfo.InvariantCulture), Value = field.DisplayName });
            }

            return localisedStrings;
        }

        private void Initialize()
        {
            // CategoryIdentity is not created here and stays null until read from XML or assigned.
            this.Identity = new WorkQueueDefinitionIdentity();
            this.Fields = new WorkQueueDefinitionFieldCollection();
            this.ResourceAccessTokens = new ResourceAccessCollection();
        }

        /// <summary>
        /// Data contract deserialization does not run constructors, so this sets up the members
        /// first; any member absent from the data is left non-null instead of null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
