/*
 * Reads the CEBPM settings XML in one forward pass and turns it into two timeouts and a complete
 * data layer configuration document. The pass records which sections it has entered and keeps the
 * first hibernate block, data layer attributes and timeout pair it meets. After the reader is
 * closed, it substitutes the collected values into the placeholder tokens of the hibernate block
 * and of a fixed data layer configuration stub. The constructor runs the parse, so the properties
 * hold results as soon as an instance exists.
 */
using System;
using System.Globalization;
using System.Xml;
using DalsaTix.Common.Configuration;
using Galtarix.CEBPM.CPUServer.Common;

namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    /// <summary>
    /// Manages retrieval of settings from different storages.
    /// </summary>
    public class ServerSettingsParser
    {
        /// <summary>
        /// Of these placeholder tokens, the first is replaced by the hibernate block, the two data
        /// layer ones are expected inside that block, and the blob ones sit in the stub.
        /// </summary>
        private const string HibernateToken = "{HIBERNATE_SETTINGS_TOKEN}";
        private const string DataLayerConnectionStringToken = "{DATALAYER_CONNECTION_STRING}";
        private const string DbDialectToken = "{DB_DIALECT}";
        private const string BlobConnectionStringToken = "{BLOB_CONNECTION_STRING}";
        private const string BlobContainerNameStringToken = "{BLOB_CONTAINER_NAME_STRING}";
        private const string BlobPrimaryStringToken = "{BLOB_PRIMARY_STRING}";
        private const string BlobEncryptionKeyToken = "{BLOB_ENCRYPTION_KEY}";

        /// <summary>
        /// Entry in CEBPM settings.
        /// </summary>
        private const string CebpmSettingsTag = "CEBPM_Settings";

        /// <summary>
        /// Connection string for data layer settings key in CEBPM settings.
        /// </summary>
        private const string DataLayerAttribute = "RepositoryDBConnectionString";

        /// <summary>
        /// Connection string for blob storage.
        /// </summary>
        private const string BlobStorageAttribute = "RepositoryBlobStorageAccountConnectionString";

        /// <summary>
        /// Container name for blob storage.
        /// </summary>
        private const string BlobStorageContainerNameAttribute = "RepositoryBlobStorageContainerName";

        /// <summary>
        /// Encryption key for blob storage
        /// </summary>
        private const string BlobStorageEncryptionKey = "RepositoryBlobStorageEncryptionKey";
        
        /// <summary>
        /// Data layer configuration entry in CEBPM settings.
        /// </summary>
        private const string DataLayerConfigurationTag = "DataLayerConfiguration";

        /// <summary>
        /// Common settings entry in CEBPM settings.
        /// </summary>
        private const string CommonSettingsTag = "Common_Settings";

        /// <summary>
        /// Common settings entry for cpu server.
        /// </summary>
        private const string CpuServerCommonTag = "CPUServerCommon";

        /// <summary>
        /// Settings entry for cpu server.
        /// </summary>
        private const string CpuServerSettingsTag = "CPUServer_Settings";

        /// <summary>
        /// Data layer hibernate settings entry in cpu settings.
        /// </summary>
        private const string CpuServerDataLayerHibernateSettings = "CPUServerDataLayerHibernateSettings";

        /// <summary>
        /// Config stub of data layer.
        /// </summary>
        private const string DataLayerConfigStub =
            @"<?xml version=""1.0""?><configuration><configSections><section name=""DataLayer"" type=""Galtarix.CEBPM.DataLayer.Configuration.DataLayerConfiguration,Galtarix.CEBPM.DataLayer"" /></configSections><DataLayer><Repositories><Repository Id=""DbRepository"" Type=""Galtarix.CEBPM.DataLayer.Implementation.Repository""><BlobStorage StorageAccountConnectionString=""{BLOB_CONNECTION_STRING}"" ContainerName=""{BLOB_CONTAINER_NAME_STRING}"" Primary=""{BLOB_PRIMARY_STRING}"" EncryptionPassword=""{BLOB_ENCRYPTION_KEY}""/>{HIBERNATE_SETTINGS_TOKEN}</Repository></Repositories></DataLayer></configuration>";

        /// <summary>
        /// ParseSettings fills the timeout fields but never resets them, so a second call on the
        /// same instance reads the timeouts again only while both are still 0.
        /// </summary>
        private int _projectsCacheTimeToLive;

        private int _tasksPollingTimeout;

        /// <summary>
        /// After a parse this always holds the stub text, with whatever values were found
        /// substituted in.
        /// </summary>
        private string _dataLayerConfig;

        public ServerSettingsParser(string xmlSettings)
        {
            ParseSettings(xmlSettings);
        }

        public int ProjectsCacheTimeToLive
        {
            get { return _projectsCacheTimeToLive; }
        }

        public int TasksPollingTimeout
        {
            get { return _tasksPollingTimeout; }
        }

        public string DataLayerConfig
        {
            get { return _dataLayerConfig; }
        }

        public void ParseSettings(string xmlSettings)
        {
            // Each value stays at its default when its element is absent from the settings.
            var dblConnectionString = string.Empty;
            var dbLayerHibernateConfigXml = string.Empty;
            var blobConnectionString = string.Empty;
            var blobContainerName = string.Empty;
            var blobEncryptionKey = string.Empty;

            // A section flag is set when its start tag is met and is never cleared, so any later
            // element with a matching name counts as inside, even after the section has closed.
            var insideGlobalSettings = false;
            var insideCommonSettingsSection = false;

            var insideCPUServerSection = false;

            XmlTextReader xmlReader = null;
            try
            {
                // This overload parses xmlSettings as XML document text, not as a file path or
                // URL.
                xmlReader = new XmlTextReader(xmlSettings, XmlNodeType.Document, new XmlParserContext((XmlNameTable)null, null, null, XmlSpace.None));
                // With no resolver, external resources that the document refers to are not
                // fetched.
                xmlReader.XmlResolver = null;

                while(xmlReader.Read())
                {
                    var nodeType = xmlReader.NodeType;

                    if (nodeType != XmlNodeType.Element)
                    {
                        // Non-element nodes, the XML declaration among them, are just stepped
                        // past. (Skip() on the declaration would also step over the root element
                        // that follows it, and with it the CEBPM_Settings section.)
                        continue;
                    }
                    if (xmlReader.Name == CebpmSettingsTag)
                    {
                        insideGlobalSettings = true;
                    }

                    // Common_Settings is recognised only after CEBPM_Settings has been seen,
                    // whereas CPUServer_Settings is recognised anywhere in the document.
                    if (insideGlobalSettings && xmlReader.Name == CommonSettingsTag)
                    {
                        insideCommonSettingsSection = true;
                    }

                    if (xmlReader.Name == CpuServerSettingsTag)
                    {
                        insideCPUServerSection = true;
                    }

                    if (insideCPUServerSection)
                    {
                        if (xmlReader.Name == CpuServerDataLayerHibernateSettings &&
                            string.IsNullOrEmpty(dbLayerHibernateConfigXml))
                        {
                            // ReadInnerXml returns the element's content as markup text and moves
                            // the reader past its end tag; the IsNullOrEmpty check keeps the first
                            // non-empty block.
                            dbLayerHibernateConfigXml = xmlReader.ReadInnerXml();
                        }
                    }

                    if (insideCommonSettingsSection)
                    {
                        // Values come from the first DataLayerConfiguration element whose
                        // connection string attribute is present and non-empty; if that attribute
                        // is missing, a later element can overwrite all four values.
                        if (xmlReader.Name == DataLayerConfigurationTag && string.IsNullOrEmpty(dblConnectionString))
                        {
                            dblConnectionString = xmlReader.GetAttribute(DataLayerAttribute);
                            blobConnectionString = xmlReader.GetAttribute(BlobStorageAttribute);
                            blobContainerName = xmlReader.GetAttribute(BlobStorageContainerNameAttribute);
                            blobEncryptionKey = xmlReader.GetAttribute(BlobStorageEncryptionKey);
                        }
                    }

                    // Both timeouts come from one CPUServerCommon element, and later ones are
                    // ignored once either is nonzero; for example, attributes 300 and 0 stop later
                    // reads, while 0 and 0 (or both missing) let the next element be read.
                    if (insideCPUServerSection && xmlReader.Name == CpuServerCommonTag && _projectsCacheTimeToLive == 0 &&
                        _tasksPollingTimeout == 0)
                    {
                        // Convert.ToInt32 turns a missing attribute (null) into 0 and throws
                        // FormatException for non-numeric text, and the handler below does not
                        // catch that exception.
                        _projectsCacheTimeToLive =
                            Convert.ToInt32(xmlReader.GetAttribute("ProjectsCacheTimeToLive"), CultureInfo.CurrentCulture);
                        _tasksPollingTimeout = Convert.ToInt32(xmlReader.GetAttribute("TasksPollingTimeout"), CultureInfo.CurrentCulture);
                    }
                }
            }
            catch (CPUServerException exception)
            {
                throw new CPUServerException("Error reading configuration file", exception);
            }
            finally
            {
                if (xmlReader != null)
                {
                    // This runs on success and on any exception, so the reader is closed before
                    // anything propagates.
                    xmlReader.Close();
                }
            }

            // Fills the connection string and a fixed SQL Server 2008 dialect name into the
            // hibernate block; when no block was found, there is nothing to fill.
            var dbLayerHibernateConfigConformantToXsd = dbLayerHibernateConfigXml
                .Replace(DataLayerConnectionStringToken, dblConnectionString)
                .Replace(DbDialectToken, "NHibernate.Dialect.MsSql2008Dialect");

            // The hibernate block is inserted first, so blob tokens inside it are replaced too,
            // and the primary flag becomes the text form of ConfigSettings.IsAzure().
            _dataLayerConfig = DataLayerConfigStub.Replace(HibernateToken, dbLayerHibernateConfigConformantToXsd)
                .Replace(BlobConnectionStringToken, blobConnectionString)
                .Replace(BlobContainerNameStringToken, blobContainerName)
                .Replace(BlobPrimaryStringToken, ConfigSettings.IsAzure().ToString())
                .Replace(BlobEncryptionKeyToken, blobEncryptionKey);
        }
    }
}
