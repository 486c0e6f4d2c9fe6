using DalsaTix.Core.Model.Capture.Export;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// This is a cache to hold export connectors in memory for faster processing
    /// Key Connector ID and LastModified timestamp
    /// Using the LastModified will allow the server to always use the first cached version of the connector and then start using a new version once the connector is saved.
    /// </summary>
    public static class ExportConnectorCache
    {
        static Dictionary<string, ExportConnector> cache = null;
        private static Dictionary<string, ExportConnector> ExportConnectorsCache
        {
            get
            {
                if (cache == null)
                {
                    lock (intializeCacheLock)
                    {
                        //double Lock to prevent race condition
                        if (cache == null)
                        {
                            cache = new Dictionary<string, ExportConnector>();
                        }
                    }
                }
                return cache;
            }
        }

        private static object intializeCacheLock = new object();

        //Add item to Cache
        public static void AddItem(string id, DateTime modifiedDateTime, ExportConnector value)
        {
            string key = GetExportConnectorCacheKey(id, modifiedDateTime);
            lock (intializeCacheLock)
            {
                ExportConnectorsCache[key] = value;
            }
        }

        //Returns the item from cache
        public static ExportConnector GetItem(string id, DateTime modifiedDateTime)
        {
            string key = GetExportConnectorCacheKey(id, modifiedDateTime);
            lock (intializeCacheLock)
            {
                if (!ExportConnectorsCache.ContainsKey(key))
                    return null;

                return ExportConnectorsCache[key];
            }
        }

        public static void Clear()
        {
            lock (intializeCacheLock)
            {
                ExportConnectorsCache.Clear();
            }
        }

        //Creates the connector cache key
        private static string GetExportConnectorCacheKey(string id, DateTime modifiedDateTime)
        {
            return id + modifiedDateTime.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
