using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CustomServiceGroupCollection
    /// </summary>
    [CollectionDataContract]
    public class CustomServiceGroupCollection : BaseCollection<CustomServiceGroup>, IXmlConvertible
    {
        /// <summary>
        /// Adds a unique custom service group to the collection
        /// </summary>
        /// <param name="customServiceIdentity">The CustomServiceGroup to be added</param>
        public void AddUnique(CustomServiceGroup customServiceIdentity)
        {
            // check if customService already exists based on id
            CustomServiceGroup existing = Find((x) => x.Identity.Id == customServiceIdentity.Identity.Id);
            // Uniqueness is by Identity.Id only; a later group with the same id is dropped without
            // notice.
            if (existing == null)
            {
                // does not exist, so add it in
                this.Add(customServiceIdentity);
            }
        }

        /// <summary>
        /// Adds a set of unique CustomServiceGroups to the collection
        /// </summary>
        /// <param name="customServiceIdentityCollection">The CutomServiceGroup set to be added</param>
        public void AddUniqueRange(CustomServiceGroupCollection customServiceIdentityCollection)
        {
            // A null or empty source is ignored rather than rejected.
            if (customServiceIdentityCollection != null && customServiceIdentityCollection.Count > 0)
            {
                foreach (CustomServiceGroup customService in customServiceIdentityCollection)
                {
                    AddUnique(customService);
                }
            }
        }

        #region IXmlConvertible Members

        /// <summary>
        /// Converts the internal xmlData to the collection member
        /// </summary>
        /// <param name="xmlData">Xml Data object containing the xml</param>
        /// <param name="converterFilter">The filter to be passed to the converter</param>
        /// <returns>No return value</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Only direct customservicegroup children are read; results are appended to the
            // existing items without a duplicate check.
            XPathNodeIterator iter = xmlData.XmlNode.Select("customservicegroup");
            while (iter.MoveNext())
            {
                CustomServiceGroup customServiceIdentity = new CustomServiceGroup();
                customServiceIdentity.Identity = new CustomServiceGroupIdentity();
                customServiceIdentity.Category = new CategoryIdentity();
                customServiceIdentity.LastModifiedBy = new ResourceIdentity();
                // All six child elements are required; any missing one leaves a null navigator and
                // throws. ValueAsInt and ValueAsDateTime throw on text that is not valid in XML
                // schema format.
                XPathNavigator customServiceIdPath = iter.Current.SelectSingleNode("customservicegroupid");
                customServiceIdentity.Identity.Id = customServiceIdPath.Value;
                XPathNavigator customServiceNamePath = iter.Current.SelectSingleNode("customservicegroupname");
                customServiceIdentity.Identity.Name = customServiceNamePath.Value;
                XPathNavigator categoryPath = iter.Current.SelectSingleNode("categoryid");
                customServiceIdentity.Category.Id = categoryPath.Value;                
                // Element name must match the spelling written by CustomServiceGroup.ConvertToXml.
                XPathNavigator customServiceguistimeTypePath = iter.Current.SelectSingleNode("customservicegroupsdeisgntimetype");
                customServiceIdentity.DesignTimeType = customServiceguistimeTypePath.ValueAsInt;
                XPathNavigator modifiedByPath = iter.Current.SelectSingleNode("customservicegroupsmodifiedby");
                customServiceIdentity.LastModifiedBy.Id = modifiedByPath.Value;
                XPathNavigator modifiedOnPath = iter.Current.SelectSingleNode("customservicegroupsmodifiedon");
                customServiceIdentity.LastModifiedDate = modifiedOnPath.ValueAsDateTime;
                this.Add(customServiceIdentity);
            }

            return null;
        }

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

            // create a node for all the custom service groups.            
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            // Built in a private document and returned as a string; an empty collection gives an
            // empty customservicegroups element.
            System.Xml.XmlElement categoriesNode = xmlDocument.CreateElement("customservicegroups");
            categoriesNode.InnerText = string.Empty;

            // loop thru all the custom service groups and convert each one to xml and add it to the collection
            foreach (CustomServiceGroup customService in this)
            {
                // Each group call overwrites existingXmlData.Xml, and this loop reads it straight
                // away; the final assignment below then replaces it with the whole list.
                categoriesNode.InnerXml += customService.ConvertToXml(existingXmlData, options).Xml;
            }

            existingXmlData.Xml = categoriesNode.OuterXml;

            return existingXmlData;
        }

        #endregion
    }

}
