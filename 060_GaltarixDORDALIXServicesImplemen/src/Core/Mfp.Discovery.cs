// Stand-in for the Bonjour (mDNS) discovery of MFPs on the local network: no Bonjour service
// runs here, so a lookup reports DiscoveryException, which the callers treat as "nothing found".
using System.Collections.Generic;
using Galtarix.DORDALIX.DataModel.Common.Setup;

namespace Galtarix.DORDALIX.Mfp.Discovery
{

    public class DiscoveryException : System.Exception
    {
        public DiscoveryException()
        {
        }

        public DiscoveryException(string message) : base(message)
        {
        }
    }

    public interface IMfpDiscoveryManager
    {
        void Refresh();
        IEnumerable<MFPDevice> DiscoverMfpDevices();
    }

    public class MfpDiscoveryManager : IMfpDiscoveryManager
    {
        private static readonly MfpDiscoveryManager Instance = new MfpDiscoveryManager();
        private readonly object _lock = new object();
        private List<MFPDevice> _lease;

        public static IMfpDiscoveryManager GetInstance()
        {
            return Instance;
        }

        /// <summary>Drops the devices found so far; the next lookup browses again.</summary>
        public void Refresh()
        {
            lock (_lock)
            {
                _lease = null;
            }
        }

        public IEnumerable<MFPDevice> DiscoverMfpDevices()
        {
            lock (_lock)
            {
                if (_lease == null)
                {
                    _lease = Browse();
                }
                return _lease;
            }
        }

        private static List<MFPDevice> Browse()
        {
            throw new DiscoveryException("Bonjour discovery of MFPs is not available on this machine.");
        }
    }

}
