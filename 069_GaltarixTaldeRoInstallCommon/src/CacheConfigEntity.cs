/*
 * Groups the server, port and cache name needed to reach one cache; the strings start null and the
 * port starts at 0.
 */
namespace Galtarix.TaldeRo.Install.Common
{
    public class CacheConfigEntity
    {
        private string serverName = null;
        /// <summary>
        /// 0 means not yet set; the setter accepts any int, including negatives or values above
        /// 65535, without checking.
        /// </summary>
        private int portNumber = 0;
        private string cacheName = null;
        public string ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        public int PortNumber
        {
            get { return portNumber; }
            set { portNumber = value; }
        }

        public string CacheName
        {
            get { return cacheName; }
            set { cacheName = value; }
        }

        public CacheConfigEntity()
        {
            // Do nothing.
        }
    }
}
