using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// collection for CustomService
    /// </summary>
    [CollectionDataContract]
    public class CustomServiceCollection : BaseCollection<CustomService>, IXmlConvertible
    {
        /// <summary>
        /// Adds a unique custom service to the collection
        /// </summary>
        /// <param name="customService">The CustomService to be added</param>
        public void AddUnique(CustomService customService)
        {
            // check if customService already exists based on id
            CustomService existing = Find((x) => x.Identity.Id == customService.Identity.Id);
            // Uniqueness is by Identity.Id only; a duplicate id keeps the first entry and drops
            // the new one without notice.
            if (existing == null)
            {
                // does not exist, so add it in
                this.Add(customService);
            }
        }

        /// <summary>
        /// Adds a set of unique CustomService to the collection
        /// </summary>
        /// <param name="customServiceCollection">The CutomService set to be added</param>
        public void AddUniqueRange(CustomServiceCollection customServiceCollection)
        {
            // A null or empty source is ignored rather than rejected.
            if (customServiceCollection != null && customServiceCollection.Count > 0)
            {
                foreach (CustomService customService in customServiceCollection)
                {
                    AddUnique(customService);
                }
            }
        }

        #region IXmlConvertible Members

        /// <summary>
        /// Converts the collection members to xml and adds it to an existing XmlData object
        /// </summary>
        /// <param name="existingXmlData">Xml Data object containing the xml</param>
        /// <param name="options">An object that contains manipulative options</param>
        /// <returns>XmlData object containing the converted xml</returns>
        /// <exception cref="InvalidXmlDataException">Thrown when the required values to convert to xml are not available</exception>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

            // create a node for all the custom services.            
            XmlDocument xmlDocument = new XmlDocument();
            // Built in a private document and returned as a string, so the caller's document is
            // not changed; an empty collection gives an empty customservices element.
            XmlElement categoriesNode = xmlDocument.CreateElement("customservices");
            categoriesNode.InnerText = string.Empty;

            // loop thru all the custom services and convert each one to xml and add it to the collection
            foreach (CustomService category in this)
            {
                // Each append reparses the whole InnerXml, so the cost grows with the square of
                // the item count.
                categoriesNode.InnerXml += category.ConvertToXml(existingXmlData, options).Xml;
            }

            existingXmlData.Xml = categoriesNode.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Converts the internal xmlData to the collection member
        /// </summary>
        /// <param name="xmlData">Xml Data object containing the xml</param>
        /// <param name="converterFilter">The filter to be passed to the converter</param>
        /// <returns>No return value</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Only direct customservice children of the node are read; entries are appended to
            // what the collection already holds, with no duplicate check.
            XPathNodeIterator iter = xmlData.XmlNode.Select("customservice");
            while (iter.MoveNext())
            {
                CustomService customService = new CustomService();

                customService.Identity = new CustomServiceIdentity();
                customService.Category = new CategoryIdentity();
                customService.LastModifiedBy = new ResourceIdentity();

                // Every child element is required; a missing one makes SelectSingleNode return
                // null and the next line throws.
                XPathNavigator idPath = iter.Current.SelectSingleNode("customserviceid");
                customService.Identity.Id = idPath.Value;

                XPathNavigator versionPath = iter.Current.SelectSingleNode("version");
                // ValueAsDouble and ValueAsDateTime parse with XML schema rules and throw on text
                // in another format.
                customService.Identity.Version = versionPath.ValueAsDouble;

                XPathNavigator categoryPath = iter.Current.SelectSingleNode("categoryid");
                customService.Category.Id = categoryPath.Value;

                XPathNavigator customServiceNamePath = iter.Current.SelectSingleNode("customservicename");
                customService.Identity.Name = customServiceNamePath.Value;

                XPathNavigator modifiedByPath = iter.Current.SelectSingleNode("customservicemodifiedby");
                customService.LastModifiedBy.Id = modifiedByPath.Value;

                XPathNavigator modifiedOnPath = iter.Current.SelectSingleNode("customservicemodifiedon");
                customService.LastModifiedDate = modifiedOnPath.ValueAsDateTime;

                XPathNavigator customServiceDataPath = iter.Current.SelectSingleNode("customservicedata");

                // Trimmed first so surrounding whitespace does not make the payload non-empty or
                // break the XML parse.
                var sanitizedCustomServiceData = XmlConverter.ConvertInvalidFormattedXmlIfRequired(customServiceDataPath.Value.Trim());
                customService.Data = DeSerializeCustomServiceData(sanitizedCustomServiceData);

                this.Add(customService);
            }

            return null;
        }

        private CustomServiceData DeSerializeCustomServiceData(string xmlCustomServiceData)
        {
            CustomServiceData notificationData = new CustomServiceData();
            // An empty or missing payload gives a default CustomServiceData rather than null.
            if (!string.IsNullOrEmpty(xmlCustomServiceData))
            {
                using (System.IO.StringReader streamReader = new System.IO.StringReader(xmlCustomServiceData))
                {
                    XmlTextReader reader = new XmlTextReader(streamReader);
                    reader.WhitespaceHandling = WhitespaceHandling.All;
                    // Null resolver stops external entities and DTDs from being fetched while
                    // parsing the payload.
                    reader.XmlResolver = null;
                    System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(CustomServiceData));
                    notificationData = (CustomServiceData)x.Deserialize(reader);
                }
            }

            return notificationData;
        }

        #endregion
    }
}
