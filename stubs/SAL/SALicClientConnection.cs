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

    public class SALicClientConnection : IDisposable
    {
        private SALicClientOptions options;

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
