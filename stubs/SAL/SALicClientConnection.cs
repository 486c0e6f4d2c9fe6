// Stands in for the licence server client (Galtarix.SAL.Client), which cannot be had here. No
// licence server answers: connecting always fails, so every licence check through it refuses.
using System;

namespace Galtarix.SAL.Client
{
    public class SALicClientOptions
    {
        public string DebugName { get; set; }

        public bool Stateless { get; set; }
    }

    /// <summary>The licence server a connection talks to.</summary>
    public class SALicServerInfo
    {
        public string Name { get; set; }

        public int PortNumber { get; set; }

        public bool Enterprise { get; set; }
    }

    public class SALicClientConnection : IDisposable
    {
        private SALicClientOptions options;

        /// <summary>No licence server is ever reached.</summary>
        public bool IsConnected
        {
            get { return false; }
        }

        public SALicServerInfo Server
        {
            get { throw NoServer(); }
        }

        public string GetExpireSoonWarning()
        {
            throw NoServer();
        }

        /// <summary>Uses volume units of a licence, the reserve licence taking over when it runs out; always refused.</summary>
        public long UseVolumeLicenseWithRollover2(int licenseType, long units, out int reserveLicenseId, out long remainingReserveUnits, ref int reserveUnitsUsed)
        {
            throw NoServer();
        }

        public string ServerBootGuid
        {
            get { throw NoServer(); }
        }

        public void Init(SALicClientOptions clientOptions)
        {
            this.options = clientOptions;
        }

        public DateTime GetServerDate()
        {
            throw NoServer();
        }

        public void ClientDispose()
        {
            this.options = null;
        }

        public void Dispose()
        {
            this.ClientDispose();
        }

        public bool IsFeatureLicenseAvailable(int licenseType, ref int remaining, ref Exception exception)
        {
            remaining = 0;
            exception = NoServer();
            return false;
        }

        public SALicClientLicenseInfo GetLicenseInfoFromID(int licenseId)
        {
            return null;
        }

        private Exception NoServer()
        {
            return new InvalidOperationException("No licence server can be reached" + (this.options != null && !string.IsNullOrEmpty(this.options.DebugName) ? " (" + this.options.DebugName + ")." : "."));
        }
    }
}
