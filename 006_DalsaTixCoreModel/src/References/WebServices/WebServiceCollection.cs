namespace DalsaTix.Core.Model.References.WebServices
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using DalsaTix.Common.Xml;
    using Categories;
    using Resources;
    using Agility.Common.Validation;

    using DalsaTix.Common.Xml;

    /// <summary>
    /// This class represents a collection of WebServices.
    /// </summary>
    [CollectionDataContract]
    public class WebServiceCollection : BaseCollection<WebService>, IXmlConvertible
    {
        #region IXmlConvertible Members

        /// <summary>
        /// This method is responsible for converting from xml.
        /// </summary>
        /// <param name="xmlData">The existing xml data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Every child element read below is required; a missing one yields a null navigator
            // and a NullReferenceException, and a bad url throws from the Uri constructor.
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            // Selects direct children of the given node, so the caller must pass the element that
            // wraps the webservicedetails entries, such as the webservices element written by
            // ConvertToXml.
            System.Xml.XPath.XPathNodeIterator webServiceNodes = xmlData.XmlNode.Select("webservicedetails");
            while (webServiceNodes.MoveNext())
            {
                // The WebService constructor already creates an identity with a generated Id; it
                // is replaced here so the imported id is used instead.
                WebService webService = new WebService();
                webService.WebServiceIdentity = new WebServiceIdentity();
                webService.CategoryIdentity = new Categories.CategoryIdentity();
                // LastModifiedResource gets an empty identity because the exported XML carries no
                // last-modified data.
                webService.LastModifiedResource = new Resources.ResourceIdentity();

                System.Xml.XPath.XPathNavigator xPathNavigatorWebServiceId = webServiceNodes.Current.SelectSingleNode("webserviceid");
                // Setting Id before Name keeps the Id getter from calling the server, since the
                // identity only looks up a missing id when a name is present.
                webService.WebServiceIdentity.Id = xPathNavigatorWebServiceId.Value;

                System.Xml.XPath.XPathNavigator xPathNavigatorCategoryId = webServiceNodes.Current.SelectSingleNode("categoryid");
                webService.CategoryIdentity.Id = xPathNavigatorCategoryId.Value;

                System.Xml.XPath.XPathNavigator xPathNavigatorName = webServiceNodes.Current.SelectSingleNode("name");
                webService.WebServiceIdentity.Name = xPathNavigatorName.Value;

                System.Xml.XPath.XPathNavigator xPathNavigatorUrl = webServiceNodes.Current.SelectSingleNode("url");
                webService.Url = new Uri(xPathNavigatorUrl.Value);

                System.Xml.XPath.XPathNavigator xPathNavigatorProxyUrl = webServiceNodes.Current.SelectSingleNode("webserviceproxydllname");
                webService.ProxyDllName = xPathNavigatorProxyUrl.Value;

                // The settings element holds the settings XML as escaped text; it is repaired if
                // needed, kept as a raw string and parsed into the entity, so both forms stay in
                // sync.
                string webServiceSettings = XmlConverter.ConvertInvalidFormattedXmlIfRequired(webServiceNodes.Current.SelectSingleNode("webservicesettingxml").Value);
                webService.WebServiceSettings = webServiceSettings;
                webService.WebServiceSettingsEntity = new WebServiceSettingsEntity();
                XmlData xmlDataSettings = new XmlData(webServiceSettings.ToString());
                webService.WebServiceSettingsEntity.ConvertFromXml(xmlDataSettings, converterFilter);


                // Add is used, not AddUniqueWebService, so duplicate ids in the XML produce
                // duplicate entries.
                Add(webService);
            }
            // The result is placed in this collection; the return value is always null.
            return null;
        }

        /// <summary>
        /// This method is responsible for converting to xml.
        /// </summary>
        /// <param name="existingXmlData">The xml data.</param>
        /// <param name="options">The options.</param>
        /// <returns>
        /// This method returns XmlData.
        /// </returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // The parameter name passed here differs from the declared name, so a failure message
            // names "xmlData".
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

            System.Xml.XmlElement webServicesElement = existingXmlData.Document.CreateElement("webservices");
            // Each service appends its own markup as text, so a service with no settings still
            // yields a well-formed empty webservices element.
            webServicesElement.InnerText = string.Empty;
            foreach (WebService webService in this)
            {
                // Each WebService.ConvertToXml call overwrites existingXmlData.Xml, so only the
                // returned string is used and the shared object ends up holding the collection
                // markup below.
                webServicesElement.InnerXml += webService.ConvertToXml(existingXmlData, options).Xml;
            }

            existingXmlData.Xml = webServicesElement.OuterXml;
            return existingXmlData;
        }

        #endregion

        /// <summary>
        /// This method is responsible for finding webservice based on webserviceId.
        /// </summary>
        /// <param name="webServiceId">webServiceId</param>
        public WebService FindWebService(string webServiceId)
        {
            // Returns null when no entry matches; comparison is ordinal and case-sensitive, and
            // reading Id may trigger a server lookup for entries that have a name but no id.
            return Find(tempWebService => tempWebService.WebServiceIdentity.Id == webServiceId);
        }

        /// <summary>
        /// This method is responsible for adding unique webServices to webserviceCollection.
        /// </summary>
        /// <param name="webService">webService object that needs to be added</param>
        public void AddUniqueWebService(WebService webService)
        {
            // Uniqueness is by Id only; the first entry with a given Id wins and later ones are
            // dropped silently.
            if (this.Find(tempWebService => tempWebService.WebServiceIdentity.Id == webService.WebServiceIdentity.Id) == null)
            {
                this.Add(webService);
            }
        }

        /// <summary>
        /// This method is responsible for adding unique webService.
        /// </summary>
        /// <param name="webServiceCollection">webServiceCollection</param>
        public void AddUniqueData(WebServiceCollection webServiceCollection)
        {
            // Entries are added by reference, so both collections share the same WebService
            // objects afterwards.
            ArgumentValidator.ValidateForNotNull("webServiceCollection", webServiceCollection);
            foreach (WebService webService in webServiceCollection)
            {
                AddUniqueWebService(webService);
            }
        }

        /// <summary>
        /// This method is responsible for adding unique webService.
        /// </summary>
        /// <param name="webServices">WebServices</param>
        public void AddUniqueData(List<WebService> webServices)
        {
            ArgumentValidator.ValidateForNotNull("webServices", webServices);
            foreach (WebService webService in webServices)
            {
                AddUniqueWebService(webService);
            }
        }
    }
}
