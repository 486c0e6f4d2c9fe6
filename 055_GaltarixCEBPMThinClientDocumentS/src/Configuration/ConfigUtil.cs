/*
 * Turns one settings XML string into stored XML fragments keyed by SettingsType, plus a
 * name-indexed table of typed general settings. Update parses the document, refills the section
 * map with the common, general and app-fabric sections, and adds a connection-string property and
 * a dialect property to the hibernate session-factory node. It then builds two DataLayer
 * configuration documents from that node, one database-backed and one in-memory. Callers read the
 * results through GetSettingXml and GetGeneralSetting, and ThinClientGeneralSetting converts each
 * setting's declared type and string value.
 */
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Configuration
{
    /// <summary>
    /// Parses the settings xml and provides access to the setting sections
    /// and general settings.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Update only stores Common, General, AppFabric, DataLayer and DataLayerInMemory, so
        /// GetSettingXml on any of the other four members throws KeyNotFoundException.
        /// </summary>
        public enum SettingsType
        {
            Common,
            General,
            DataLayer,
            DataLayerInMemory,
            AppFabric,

            /// <summary>DataLayer configuration of the repository the thin client works on.</summary>
            RepositorySetting,

            /// <summary>DataLayer configuration of the in-memory repository of the thin client.</summary>
            InMemoryRepositorySetting,

            /// <summary>DataLayer configuration of the document server repository.</summary>
            DocumentServerConnection,

            /// <summary>DataLayer configuration of the in-memory document server repository.</summary>
            InMemoryDocumentServerConnection
        } 

        #region Constructors and Destructors
        /// <summary>
        /// Constructor
        /// </summary>
        public Configuration(string tenantId, string configXml)
        {
            // Parsing runs inside the constructor, so malformed XML or a missing required section
            // makes construction itself throw.
            Update(configXml);
        }
        #endregion
        /// <summary>
        /// Registered under the prefix "h" so XPath can reach the namespaced hibernate nodes. The
        /// added property elements are created in the same namespace so they match their sibling
        /// elements.
        /// </summary>
        private const string HibernateURI = "urn:nhibernate-configuration-2.2";

        /// <summary>
        /// Rebuilt only when the general section exists. Without that section it keeps the table
        /// from an earlier Update, or stays null on the first call, which GetGeneralSetting cannot
        /// handle.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, ThinClientGeneralSetting> _generalSettings;

        /// <summary>
        /// Emptied at the start of every Update, so each later Add finds no earlier entry for its
        /// key.
        /// </summary>
        private readonly System.Collections.Generic.IDictionary<SettingsType, string> _settings =
            new System.Collections.Generic.Dictionary<SettingsType, string>();

        private static readonly Logging.Logger Logger = Logging.Logger.GetInstance();

        #region Public

        /// <summary>
        /// Update replaces all stored sections, so it can be called again on the same instance
        /// to apply a new configuration.
        /// </summary>
        public void Update(string configXml)
        {
            var xDocument = new System.Xml.XmlDocument();
            // LoadXml throws XmlException on malformed input before the Clear below, so a bad
            // string leaves the previously stored sections in place.
            xDocument.LoadXml(configXml);
            _settings.Clear();
            var nsmgr = new System.Xml.XmlNamespaceManager(xDocument.NameTable);
            nsmgr.AddNamespace("h", HibernateURI);
            // The root element must be named CEBPM_Settings, otherwise this is null and the next
            // lookup throws.
            var settingsNode = xDocument.SelectSingleNode("CEBPM_Settings");

            var commonSettingsNode = settingsNode.SelectSingleNode("Common_Settings");
            // This guard is partial: the connection-string lookup later dereferences
            // commonSettingsNode directly, so Update cannot finish without this section.
            if (commonSettingsNode != null)
            {
				_settings.Add(SettingsType.Common, commonSettingsNode.InnerXml);
            }

			var generalSettingsNode = settingsNode.SelectSingleNode("ThinClientServer_Settings/ThinClientGeneralSettings");
            if (generalSettingsNode != null) 
            {
                _settings.Add(SettingsType.General, generalSettingsNode.InnerXml);
                System.Xml.XmlNodeList settingsNodes = generalSettingsNode.SelectNodes("setting");
                _generalSettings = new System.Collections.Generic.Dictionary<string, ThinClientGeneralSetting>();
                // Each setting element needs name, type and value attributes, because a missing
                // one yields a null node whose Value access throws. A repeated name makes Add
                // throw ArgumentException.
                foreach (System.Xml.XmlNode settingNode in settingsNodes)
                {
                    string settingName = settingNode.SelectSingleNode("@name").Value;
                    _generalSettings.Add(settingName, 
                        new ThinClientGeneralSetting(settingName, 
                            settingNode.SelectSingleNode("@type").Value, 
                            settingNode.SelectSingleNode("@value").Value));
                }
            }

            // The hibernate-configuration element must be in the HibernateURI namespace; an
            // unprefixed element in no namespace is not matched.
            var hibernateSettingsNode = settingsNode.SelectSingleNode("ThinClientServer_Settings/ThinClientDataLayerHibernateSettings/h:hibernate-configuration", nsmgr);

            var appFabricSttingsNode = settingsNode.SelectSingleNode("ThinClientServer_Settings/ThinClientAppFabricSettings");
            // This section has no null check, so a configuration without
            // ThinClientAppFabricSettings fails here.
            _settings.Add(SettingsType.AppFabric, appFabricSttingsNode.InnerXml);

            var dbConnectionString = commonSettingsNode.SelectSingleNode("DataLayerConfiguration/@RepositoryDBConnectionString");

            // The cast yields null if the node is not an element, and the AppendChild calls below
            // need an element.
            var sessionFactoryNode = hibernateSettingsNode.SelectSingleNode("h:session-factory", nsmgr) as System.Xml.XmlElement;

            // Produces an element of the form property name="connection.connection_string" whose
            // text is the RepositoryDBConnectionString attribute value.
            var dbConnectionElement = CreateTextElement(xDocument, "property",
                dbConnectionString.Value, HibernateURI);
            dbConnectionElement.Attributes.Append(CreateAttribute(xDocument, "name", "connection.connection_string"));

            //Add dialect property
            var dialectElement = CreateTextElement(xDocument, "property", "NHibernate.Dialect.MsSql2008Dialect", HibernateURI);
            dialectElement.Attributes.Append(CreateAttribute(xDocument, "name", "dialect"));

            // The properties are added to the loaded document's node before it is imported below,
            // so the database-backed configuration carries them.
            sessionFactoryNode.AppendChild(dbConnectionElement);
            sessionFactoryNode.AppendChild(dialectElement);

            _settings.Add(SettingsType.DataLayer, GenerateDataLayerConfiguration(hibernateSettings: hibernateSettingsNode, commonSettings: commonSettingsNode));
            // The in-memory variant uses neither the hibernate node nor the common section; both
            // are passed only to fill the shared signature.
            _settings.Add(SettingsType.DataLayerInMemory, GenerateDataLayerConfiguration(hibernateSettings: hibernateSettingsNode, commonSettings: commonSettingsNode, useInMemoryRepository: true));
        }
        #endregion
        #region Private

        /// <summary>
        /// Writes the whole document, with a declaration, into memory as indented UTF-8 and reads
        /// it back as a string. The writer must be flushed before rewinding, or buffered output is
        /// missing from the read. StreamReader consumes the byte-order mark that Encoding.UTF8
        /// writes.
        /// </summary>
        private static string ToXml(System.Xml.XmlDocument doc)
        {
            string res;
            using (var memStream = new System.IO.MemoryStream())
            {
                var writer = new System.Xml.XmlTextWriter(memStream, System.Text.Encoding.UTF8)
                {
                    Formatting = System.Xml.Formatting.Indented,
                    Namespaces = true
                };
                writer.WriteStartDocument();
                doc.WriteTo(writer);
                writer.Flush();
                memStream.Seek(0, System.IO.SeekOrigin.Begin);
                var sr = new System.IO.StreamReader(memStream);
                res = sr.ReadToEnd();
            }
            return res;
        }

        /// <summary>
        /// Without a namespace URI the element has no namespace. With one, it is placed in that
        /// namespace without a prefix.
        /// </summary>
        private static System.Xml.XmlElement CreateTextElement(System.Xml.XmlDocument doc, string elementName, string textValue, string namespaceUri = null)
        {
            var element =  namespaceUri != null ? doc.CreateElement(elementName, namespaceUri) : doc.CreateElement(elementName);
            element.AppendChild(doc.CreateTextNode(textValue));
            return element;
        }

        /// <summary>
        /// The attribute is created without a namespace.
        /// </summary>
        private static System.Xml.XmlAttribute CreateAttribute(System.Xml.XmlDocument document, string name, string value)
        {
            var attribute = document.CreateAttribute(name);
            attribute.Value = value;
            return attribute;
        }
        #endregion
        #region Internal

        public string GetSettingXml(SettingsType settingType)
        {
            // Throws KeyNotFoundException for a SettingsType that Update did not store.
            return _settings[settingType];
        }
        public ThinClientGeneralSetting GetGeneralSetting(string name)
        {
            ThinClientGeneralSetting setting;
            // An unknown name leaves setting null, so the caller receives null rather than an
            // exception.
            _generalSettings.TryGetValue(name, out setting);
            return setting;
        }
        /// <summary>
        /// Builds a configuration root containing a configSections entry that declares the
        /// DataLayer section type, followed by DataLayer, then Repositories, then one Repository
        /// element.
        /// </summary>
        private static string GenerateDataLayerConfiguration(System.Xml.XmlNode hibernateSettings, System.Xml.XmlNode commonSettings, bool useInMemoryRepository = false)
        {
            var document = new System.Xml.XmlDocument();
            var root = document.CreateElement("configuration");
            document.AppendChild(root);

            var configSections = document.CreateElement("configSections");
            root.AppendChild(configSections);
            var section = document.CreateElement("section");
            section.Attributes.Append(CreateAttribute(document, "name", "DataLayer"));
            section.Attributes.Append(CreateAttribute(document, "type", "Galtarix.CEBPM.DataLayer.Configuration.DataLayerConfiguration,Galtarix.CEBPM.DataLayer"));
            configSections.AppendChild(section);
            var dataLayer = document.CreateElement("DataLayer");
            root.AppendChild(dataLayer);

            var repositories = document.CreateElement("Repositories");
            dataLayer.AppendChild(repositories);
            
            // The in-memory Repository is identified only by attributes and gets no hibernate or
            // blob children.
            if (useInMemoryRepository)
            {
                var repository = document.CreateElement("Repository");
                repository.Attributes.Append(CreateAttribute(document, "InMemory", "true"));
                repository.Attributes.Append(CreateAttribute(document, "Id", "InMemoryDbRepository"));
                repository.Attributes.Append(CreateAttribute(document, "Type", "Galtarix.CEBPM.DataLayer.Implementation.Repository"));
                repositories.AppendChild(repository);
            }
            else
            {
                var repository = document.CreateElement("Repository");
                repository.Attributes.Append(CreateAttribute(document, "Id", "DbRepository"));
                repository.Attributes.Append(CreateAttribute(document, "Type", "Galtarix.CEBPM.DataLayer.Implementation.Repository"));

                var blobStore = commonSettings.SelectSingleNode("DataLayerConfiguration/@RepositoryBlobStorageAccountConnectionString");
                // BlobStorage is added only when a blob connection string is present. The
                // container name and encryption key are optional attributes within it.
                if (blobStore != null)
                {
                    var blobStorage = document.CreateElement("BlobStorage");
                    repository.AppendChild(blobStorage);
                    blobStorage.Attributes.Append(CreateAttribute(document, "StorageAccountConnectionString", blobStore.Value));

                    var blobContainerName = commonSettings.SelectSingleNode("DataLayerConfiguration/@RepositoryBlobStorageContainerName");
                    if (blobContainerName != null)
                    {
                        blobStorage.Attributes.Append(CreateAttribute(document, "ContainerName", blobContainerName.Value));
                    }
                    var blobEncryptionKey = commonSettings.SelectSingleNode("DataLayerConfiguration/@RepositoryBlobStorageEncryptionKey");
                    if (blobEncryptionKey != null)
                    {
                        blobStorage.Attributes.Append(CreateAttribute(document, "EncryptionPassword", blobEncryptionKey.Value));
                    }
                    // Primary holds the string form of ConfigurationManager.IsAzure.
                    blobStorage.Attributes.Append(CreateAttribute(document, "Primary", ConfigurationManager.IsAzure.ToString()));
                }
                
                // ImportNode deep-copies the hibernate node, including the added properties,
                // because a node owned by another XmlDocument cannot be appended directly.
                repository.AppendChild(document.ImportNode(hibernateSettings, true));
                
                repositories.AppendChild(repository);
            }
            
            var result = ToXml(document);
            if (Logger.IsDebug())
            {
                // Only the length of the XML is logged, not its content.
                Logger.LogDebug("Configuration.GenerateDataLayerConfiguration => xml length = " + result.Length);
            }
            return result;
        }
        #endregion Internal
    }

    /// <summary>
    /// Setting of the ThinClient, presented in internal .Net type
    /// </summary>
    public class ThinClientGeneralSetting
    {
        /// <summary>
        /// Name of the setting
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Data type of the setting in
        /// </summary>
        public SettingDataType Type { get; set; }

        /// <summary>
        /// String value of the set
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Intisilize setting object
        /// </summary>
        /// <param name="name">Name of the setting</param>
        /// <param name="type">Data type, which is converted to the internal enum</param>
        /// <param name="value">String presentation of the setting, which later is converted to the required type</param>
        public ThinClientGeneralSetting(string name, string type, string value)
        {
            Name = name;
            Type = ToDataType(type);
            Value = value;
        }

        /// <summary>
        /// Convert text type into the enum value
        /// </summary>
        /// <param name="type">String valith for the type</param>
        /// <returns>Internal .NET type</returns>
        public static SettingDataType ToDataType(string type)
        {
            // A null type throws here. Matching ignores case, so "INT" becomes "int" and maps to
            // Integer, while unrecognised names such as "double" fall back to String.
            string typeLower = type.ToLower();
            if ("integer".Equals(typeLower) || "int".Equals(typeLower))
            {
                return SettingDataType.Integer;
            }
            else if ("boolean".Equals(typeLower) || "bool".Equals(typeLower))
            {
                return SettingDataType.Boolean;
            }
            return SettingDataType.String;
        }

        /// <summary>
        /// Return int type value of the setting
        /// </summary>
        /// <returns></returns>
        public int GetIntValue()
        {
            // Type is not checked, so a non-numeric value throws FormatException and one outside
            // the int range throws OverflowException.
            return int.Parse(Value);
        }
        /// <summary>
        /// Return bool type value of the setting
        /// </summary>
        /// <returns></returns>
        public bool getBoolValue()
        {
            // Accepts "true" or "false" in any letter case and throws FormatException for anything
            // else, such as "1".
            return bool.Parse(Value);
        }
    }
}
