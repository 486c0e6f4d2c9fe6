using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CustomServiceGroup
    /// </summary>    
    [DataContract]
    public class CustomServiceGroup
    {
        /// <summary>
        /// Constructor to initialize CustomServiceGroupIdentity, ResourceIdentity and CategoryIdentity
        /// </summary>
        public CustomServiceGroup()
        {
            // Starts every reference member non-null so ConvertToXml can read Identity, Category
            // and LastModifiedBy without checks.
            Identity = new CustomServiceGroupIdentity();
            LastModifiedBy = new ResourceIdentity();
            Category = new CategoryIdentity();
        }

        /// <summary>
        /// Property to get/set CustomServiceGroupIdentity
        /// </summary>
        [DataMember]
        public CustomServiceGroupIdentity Identity { get; set; }

        [DataMember]
        public int DesignTimeType { get; set; }

        /// <summary>
        /// Property to get/set CategoryIdentity
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Property to get/set LastModifiedDate
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Property to get/set LastModifiedBy
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        #region IXmlConvertible Members

        /// <summary>
        /// Converts the custom service group to xml and adds it to an existing XmlData object
        /// </summary>
        /// <param name="existingXmlData">Xml Data object containing the xml</param>
        /// <param name="options">An object that contains manipulative options</param>
        /// <returns>XmlData object containing the converted xml</returns>
        /// <exception cref="InvalidXmlDataException">Thrown when the required values to convert to xml are not available</exception>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // options is required here, while the collection's ConvertToXml passes its own options
            // straight through without checking them.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            ArgumentValidator.ValidateForNotNull("options", options);
            
            // create a node for the custom service group.            
            System.Xml.XmlDocument xmlDocument = existingXmlData.Document;
            System.Xml.XmlElement customServiceGroup = xmlDocument.CreateElement("customservicegroup");

            System.Xml.XmlElement customServiceGroupId = xmlDocument.CreateElement("customservicegroupid");
            customServiceGroupId.InnerText = Convert.ToString(Identity.Id, CultureInfo.InvariantCulture);
            customServiceGroup.AppendChild(customServiceGroupId);

            System.Xml.XmlElement customServiceGroupName = xmlDocument.CreateElement("customservicegroupname");
            customServiceGroupName.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
            customServiceGroup.AppendChild(customServiceGroupName);

            System.Xml.XmlElement categoryId = xmlDocument.CreateElement("categoryid");
            categoryId.InnerText = Convert.ToString(Category.Id, CultureInfo.InvariantCulture);
            customServiceGroup.AppendChild(categoryId);

            // This element name is also read by CustomServiceGroupCollection.ConvertFromXml; both
            // sides must change together.
            System.Xml.XmlElement customServiceGroupsdeisgntimeType = xmlDocument.CreateElement("customservicegroupsdeisgntimetype");
            customServiceGroupsdeisgntimeType.InnerText = DesignTimeType.ToString(CultureInfo.InvariantCulture);
            customServiceGroup.AppendChild(customServiceGroupsdeisgntimeType);

            System.Xml.XmlElement modifiedOn = xmlDocument.CreateElement("customservicegroupsmodifiedon");
            // Written as universal time; the reader parses it back with ValueAsDateTime, so the
            // format must stay XML-schema compatible.
            modifiedOn.InnerText = VariableConverter.ConvertToUniversalTime(LastModifiedDate, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            customServiceGroup.AppendChild(modifiedOn);

            System.Xml.XmlElement modifiedBy = xmlDocument.CreateElement("customservicegroupsmodifiedby");
            // Converts the whole ResourceIdentity object, not its Id, while the reader puts this
            // text back into LastModifiedBy.Id, so the round trip depends on how ResourceIdentity
            // turns into a string.
            modifiedBy.InnerText = Convert.ToString(LastModifiedBy, CultureInfo.InvariantCulture);
            customServiceGroup.AppendChild(modifiedBy);

            existingXmlData.Xml = customServiceGroup.OuterXml;

            return existingXmlData;
        }
        #endregion
    }
}
