/*
 * Holds a shared field validator together with its category and last-modified stamp, and writes it
 * out as a flat globalfieldvalidator XML element. The wrapped FieldValidator is serialized
 * separately and stored as text inside dataxml. Its type number goes into validatortype so that a
 * reader can choose the concrete class again. GlobalFieldValidatorCollection.ConvertFromXml reads
 * the same element names, so both sides must change together.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Capture.Validation
{
    /// <summary>
    /// RegularExpressionValidator is declared as a known and included type so the data contract and
    /// XML serializers accept it as the runtime type behind the Validator property.
    /// </summary>
    [DataContract]
    [KnownType(typeof(RegularExpressionValidator))]
    [XmlInclude(typeof(RegularExpressionValidator))]
    public class GlobalFieldValidator : Validator
    {
        /// <summary>
        /// Only Identity is created here; Validator, Category and LastModifiedUser stay null until
        /// they are set, and ConvertToXml dereferences all three.
        /// </summary>
        public GlobalFieldValidator()
        {
            this.Identity = new ValidatorIdentity();
        }

        [DataMember]
        public FieldValidator Validator { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        public override bool Validate(RuntimeFieldCollection allFields)
        {
            return true;
        }

        public override bool Validate(string value)
        {
            return true;
        }
        /// <summary>
        /// Builds a detached element from xmlData's document, stores its outer XML string in
        /// xmlData.Xml and returns that same xmlData; the element is never appended to the
        /// document. xmlData must not be null.
        /// </summary>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            XmlElement rootElement = xmlData.Document.CreateElement("globalfieldvalidator");

            XmlElement id = xmlData.Document.CreateElement("id");
            id.InnerText = Convert.ToString(this.Identity.Id, CultureInfo.InvariantCulture);
            rootElement.AppendChild(id);

            XmlElement name = xmlData.Document.CreateElement("name");
            name.InnerText = Convert.ToString(this.Identity.Name, CultureInfo.InvariantCulture);
            rootElement.AppendChild(name);

            XmlElement validatortype = xmlData.Document.CreateElement("validatortype");
            // The enum is written as its integer value; for example, a type whose underlying value
            // is 2 becomes "2", which the reader parses back with Convert.ToInt16.
            validatortype.InnerText = Convert.ToString((int)this.Validator.FieldValidatorType, CultureInfo.InvariantCulture);
            rootElement.AppendChild(validatortype);

            XmlElement dataxml = xmlData.Document.CreateElement("dataxml");
            // Setting InnerText escapes the serialized validator's markup, so dataxml holds it as
            // plain text, and navigator.Value on the reading side returns the unescaped string.
            dataxml.InnerText = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(this.Validator);
            rootElement.AppendChild(dataxml);

            XmlElement categoryid = xmlData.Document.CreateElement("categoryid");
            categoryid.InnerText = Convert.ToString(this.Category.Id, CultureInfo.InvariantCulture);
            rootElement.AppendChild(categoryid);


            XmlElement lastmodifieddate = xmlData.Document.CreateElement("lastmodifieddate");
            // The date is converted to universal time and formatted without milliseconds, so any
            // sub-second part is lost when it is read back.
            lastmodifieddate.InnerText = this.LastModifiedDate.ConvertToUniversalTime(VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            rootElement.AppendChild(lastmodifieddate);

            XmlElement lastmodifieduser = xmlData.Document.CreateElement("lastmodifieduser");
            lastmodifieduser.InnerText = Convert.ToString(LastModifiedUser.Id, CultureInfo.InvariantCulture);
            rootElement.AppendChild(lastmodifieduser);

            xmlData.Xml = rootElement.OuterXml;
            return xmlData;
        }
               
    }
}
