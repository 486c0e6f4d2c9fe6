// Stands in for the licence server client's shared connection (Galtarix.SAL.Client), which cannot
// be had here. No licence server answers, so no shared licence is ever granted.
using System;

namespace Galtarix.SAL.Client
{
    public class SALicClientSharedConnection : IDisposable
    {
        private readonly string connectionString;

        public SALicClientSharedConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void Init(SALicClientOptions clientOptions)
        {
        }

        /// <summary>
        /// Grants none of the requested licences: nothing is reserved and none remain.
        /// </summary>
        public long RequestSharedFeatureLicenses(int licenseType, long numberRequested, ref int challenge, out int reservedId, out long reservedRemaining)
        {
            reservedId = 0;
            reservedRemaining = 0;
            return 0;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// What the licence server tells about a licence; the stand-in never has any.
    /// </summary>
    public class SALicClientLicenseInfo
    {
        public long FeatureCountCurrent { get; set; }
    }
}
