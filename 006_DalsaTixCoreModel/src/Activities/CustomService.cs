/*
 * Holds a custom service's identity, category, data and last-modified details as a data contract,
 * and renders them as a flat customservice XML fragment. Construction and deserialization both run
 * Initialize, so every reference member starts as an empty object and the timestamp starts as the
 * current local time. ConvertToXml then reads those members in a fixed order and writes one child
 * element per value.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Xml;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract()]
    public class CustomService
    {
        public CustomService()
        {
            Initialize();
        }

        [DataMember]
        public CustomServiceIdentity Identity { get; set; }
        [DataMember]
        public CategoryIdentity Category { get; set; }
        [DataMember]
        public CustomServiceData Data { get; set; }
        [DataMember]
        public DateTime LastModifiedDate { get; set; }
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Builds the element from the document of existingXmlData but never attaches it to that
        /// document. Its markup replaces whatever existingXmlData.Xml held, and the same instance
        /// is returned. Both arguments must be non-null, and Identity and Category must also be
        /// non-null, since their members are read directly.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull(nameof(existingXmlData), existingXmlData);
            ArgumentValidator.ValidateForNotNull(nameof(options), options);

            XmlElement root = existingXmlData.Document.CreateElement("customservice");

            XmlElement customServiceIdElement = existingXmlData.Document.CreateElement("customserviceid");
            customServiceIdElement.InnerText = Convert.ToString(Identity.Id, CultureInfo.InvariantCulture);
            root.AppendChild(customServiceIdElement);

            XmlElement versionElement = existingXmlData.Document.CreateElement("version");
            // Fixed six decimals in invariant culture, so a version of 1.5 is written as 1.500000
            // whatever the current locale is.
            versionElement.InnerText = Identity.Version.ToString("0.000000", CultureInfo.InvariantCulture);
            root.AppendChild(versionElement);

            XmlElement categoryIdElement = existingXmlData.Document.CreateElement("categoryid");
            categoryIdElement.InnerText = Convert.ToString(Category.Id, CultureInfo.InvariantCulture);
            root.AppendChild(categoryIdElement);

            XmlElement customServiceNameElement = existingXmlData.Document.CreateElement("customservicename");
            customServiceNameElement.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
            root.AppendChild(customServiceNameElement);

            XmlElement customServiceModifiedOnElement = existingXmlData.Document.CreateElement("customservicemodifiedon");
            customServiceModifiedOnElement.InnerText = VariableConverter.ConvertToUniversalTime(LastModifiedDate, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            root.AppendChild(customServiceModifiedOnElement);

            XmlElement customServiceModifiedByElement = existingXmlData.Document.CreateElement("customservicemodifiedby");
            customServiceModifiedByElement.InnerText = Convert.ToString(LastModifiedBy, CultureInfo.InvariantCulture);
            root.AppendChild(customServiceModifiedByElement);

            XmlElement customServicedataElement = existingXmlData.Document.CreateElement("customservicedata");
            // The data object is serialized to an XML string and stored as text, so its markup is
            // escaped inside customservicedata rather than added as child elements.
            customServicedataElement.InnerText = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(Data);
            root.AppendChild(customServicedataElement);

            existingXmlData.Xml = root.OuterXml;

            return existingXmlData;
        }

        void Initialize()
        {
            Identity = new CustomServiceIdentity();
            Category = new CategoryIdentity();
            Data = new CustomServiceData();
            // Local time here; the XML output passes it through VariableConverter to a universal
            // format without milliseconds.
            LastModifiedDate = DateTime.Now;
            LastModifiedBy = new ResourceIdentity();
        }
        /// <summary>
        /// The data contract serializer does not call the constructor, so this resets the defaults
        /// before the payload's members are assigned. Members absent from the payload keep those
        /// defaults.
        /// </summary>
        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
