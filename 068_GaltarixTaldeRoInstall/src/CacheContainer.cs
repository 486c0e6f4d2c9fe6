/*
 * Loads XML configuration files and keeps them in one process-wide list. The CacheConfig
 * constructor reads and parses its file at once, while Add and GetCachedConfigsList act on the
 * shared static list rather than the instance, so every instance sees the same entries.
 */
using System.Collections.Generic;
using System.Xml;

namespace Galtarix.TaldeRo.Install
{
    internal static class CacheContainer
    {
        /// <summary>
        /// Shared by all instances; nothing removes entries or rejects duplicates.
        /// </summary>
        public static List<CacheConfig> CacheContainerList = new List<CacheConfig>();
    }

    public class CacheConfig
    {
        private string configFileName;
        private System.Xml.XmlDocument configDocument;

        public string ConfigFileName { get => configFileName; }
        public XmlDocument ConfigDocument { get => configDocument; }

        public CacheConfig(string configFileName)
        {
            this.configFileName = configFileName;
            this.configDocument = GetCurrentConfigXml(configFileName);
        }

        public void Add(CacheConfig cacheConfig)
        {
            CacheContainer.CacheContainerList.Add(cacheConfig);
        }

        public List<CacheConfig> GetCachedConfigsList()
        {
            return CacheContainer.CacheContainerList;
        }

        private XmlDocument GetCurrentConfigXml(string configFileName)
        {
            string xmlContent = System.IO.File.ReadAllText(configFileName);
            XmlDocument xmlDocument = new XmlDocument();
            // Resets the file's attributes, clearing read-only, before parsing, so the file is
            // changed even when LoadXml then throws.
            System.IO.File.SetAttributes(configFileName, System.IO.FileAttributes.Normal);
            xmlDocument.LoadXml(xmlContent);
            return xmlDocument;
        }
    }
}
