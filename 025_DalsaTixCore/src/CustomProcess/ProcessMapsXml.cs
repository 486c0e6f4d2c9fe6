namespace DalsaTix.Core.CustomProcess
{
    using System.Globalization;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Server;
    
    /// <summary>
    /// Assembles the MapXML document fragment for a process map.
    /// </summary>    
    public class ProcessMapsXml
    {     
        #region Public Methods

        /// <summary>
        /// Returns the MapXML document fragment for a process map.
        /// </summary>
        /// <param name="xmlMainDoc">Main xml document to which the returned fragment will be added.</param>
        /// <param name="objectMapInfo">new InternalMapInfo property</param>
        /// <returns>The mapXML document fragment describing the specified map.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId="System.Xml.XmlNode", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML",Justification="porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, InternalMapInfo objectMapInfo)
        {
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);
            ArgumentValidator.ValidateForNotNull("objectMapInfo", objectMapInfo);

            XmlElement processMapsTag = xmlMainDoc.CreateElement("processmaps");
            processMapsTag.SetAttribute("parentprocessmapid", objectMapInfo.ProcessId);
            processMapsTag.SetAttribute("parentprocessmapversion", objectMapInfo.Version.ToString("0.000000", CultureInfo.InvariantCulture));

            // add dbversion to interface export/import.
            ServerReader serverReader = new ServerReader();
            // The database version is read from the server on every call, so export needs database
            // access.
            string dbVersion = StringHelper.FormatProductDatabaseVersion(serverReader.GetProductDatabaseVersion());

            // produce dbversion attribute.
            processMapsTag.SetAttribute("dbversion", dbVersion);
            // This declares the dt prefix for the Microsoft datatypes namespace on the root
            // element, so data-type attributes under it resolve.
            processMapsTag.SetAttribute("xmlns:dt", "urn:schemas-microsoft-com:datatypes");

			ServerVariablesListXml serverVariablesListXML = new ServerVariablesListXml();
						
			// get current server variables.
			processMapsTag.AppendChild(serverVariablesListXML.GetXML(xmlMainDoc));

            CategoryListXml categoryListXml = new CategoryListXml();

            // Use the category element in objectMapInfo.
            processMapsTag.AppendChild(categoryListXml.GetXML(xmlMainDoc, objectMapInfo.Category));

            WebServicesXml webServicesXML = new WebServicesXml();

            // empty value.
            processMapsTag.AppendChild(webServicesXML.GetXML(xmlMainDoc));

            ThreadPoolXml threadPoolXML = new ThreadPoolXml();
            
            // a dummy Id and Name tag.
            processMapsTag.AppendChild(threadPoolXML.GetXML(xmlMainDoc));

            ReferencesXml referencesXML = new ReferencesXml();

            processMapsTag.AppendChild(referencesXML.GetXML(xmlMainDoc));

            return processMapsTag;
        }
        #endregion
    }
}
