// Stands in for the NCache client (Alachisoft.NCache.Web.Caching), which no registry serves.
// InitializeCache connects to the first cache server of the list over TCP and fails when none answers.
using System;
using System.Net.Sockets;

namespace Alachisoft.NCache.Web.Caching
{
    /// <summary>
    /// Unlike the real client's Cache, the Cache returned here only records its name and server and
    /// offers no cache operations.
    /// </summary>
    public class CacheServerInfo
    {
        public CacheServerInfo(string name, int port)
        {
            Name = name;
            Port = port;
        }

        public string Name { get; private set; }

        public int Port { get; private set; }
    }

    public class CacheInitParams
    {
        public CacheServerInfo[] ServerList { get; set; }
    }

    public class Cache
    {
        internal Cache(string cacheName, CacheServerInfo server)
        {
            CacheName = cacheName;
            Server = server;
        }

        public string CacheName { get; private set; }

        public CacheServerInfo Server { get; private set; }
    }

    public static class NCache
    {
        public static Cache InitializeCache(string cacheId, CacheInitParams initParams)
        {
            if (initParams == null || initParams.ServerList == null || initParams.ServerList.Length == 0)
            {
                throw new ArgumentException("No cache server given.", "initParams");
            }

            CacheServerInfo server = initParams.ServerList[0];
            using (var client = new TcpClient())
            {
                client.Connect(server.Name, server.Port);
            }

            return new Cache(cacheId, server);
        }
    }
}
