/*
 * Holds one configured field formatter with its identity, type, category and last-change stamp,
 * and writes it to XML. ConvertToXml builds a fieldformatter element whose child names are the
 * ones FieldFormatterCollection.ConvertFromXml reads back, so the two must change together.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    /// <summary>
    /// Represents a FieldFormatter.
    /// </summary>
    [DataContract]
    public class FieldFormatter
    {
        /// <summary>
        /// Gets or sets identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public FormatterIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets formatter.
        /// </summary>
        /// <value>The formatter.</value>
        [DataMember]
        public Formatter Formatter { get; set; }

        /// <summary>
        /// Gets or sets category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets last modified date
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets last modified user
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Resources.ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the formatter type.
        /// </summary>
        /// <value>The formatter type.</value>
        [DataMember]
        public FieldFormatterType FormatterType { get; set; }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <returns>An instance of DalsaTix.Common.Xml.XmlData.</returns>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            // Identity, Category and LastModifiedUser are dereferenced below, so each must be set
            // before calling.
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            // The Document only acts as an element factory; the element is never appended to it
            // and leaves only as the OuterXml string.
            XmlElement formatterxml = xmlData.Document.CreateElement("fieldformatter");
            
            XmlElement identityId = xmlData.Document.CreateElement("id");
            identityId.InnerText = Convert.ToString(Identity.Id, CultureInfo.InvariantCulture);
            formatterxml.AppendChild(identityId);

            XmlElement identityName = xmlData.Document.CreateElement("name");
            identityName.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
            formatterxml.AppendChild(identityName);

            XmlElement formatterType = xmlData.Document.CreateElement("formattertype");
            // Stored as the enum's integer value; the reader parses it with Convert.ToInt16 and
            // casts it back, so the value must fit a short.
            formatterType.InnerText = Convert.ToString((int)FormatterType, CultureInfo.InvariantCulture);
            formatterxml.AppendChild(formatterType);

            XmlElement formatterdata = xmlData.Document.CreateElement("dataxml");
            // The formatter is serialized to a string and stored as text, so its markup is escaped
            // inside dataxml rather than nested; the reader picks the concrete type from
            // formattertype before deserializing.
            formatterdata.InnerText = XmlConverter.ConvertToXml(Formatter);
            formatterxml.AppendChild(formatterdata);

            XmlElement categoryid = xmlData.Document.CreateElement("categoryid");
            categoryid.InnerText = Convert.ToString(Category.Id, CultureInfo.InvariantCulture);
            formatterxml.AppendChild(categoryid);

            XmlElement lastmodifieddate = xmlData.Document.CreateElement("lastmodifieddate");
            lastmodifieddate.InnerText = VariableConverter.ConvertToUniversalTime(LastModifiedDate, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            formatterxml.AppendChild(lastmodifieddate);

            XmlElement lastmodifieduser = xmlData.Document.CreateElement("lastmodifieduser");
            lastmodifieduser.InnerText = Convert.ToString(LastModifiedUser.Id, CultureInfo.InvariantCulture);
            formatterxml.AppendChild(lastmodifieduser);

            // The passed-in XmlData is modified and returned, and
            // FieldFormatterCollection.ConvertToXml reads each item's result from its Xml
            // property.
            xmlData.Xml = formatterxml.OuterXml;
            return xmlData;
        }
    }
}
