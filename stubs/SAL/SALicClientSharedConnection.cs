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
    public class SALicClientInfo
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public long FeatureCountMax { get; set; }

        public long FeatureCountCurrent { get; set; }

        public int ReserveId { get; set; }

        public long PeriodicVolumeMax { get; set; }

        public long PeriodicVolumeCurrent { get; set; }

        public short PeriodicVolumeTime { get; set; }

        public DateTime PeriodStart { get; set; }

        public long AbsoluteVolumeMax { get; set; }

        public long AbsoluteVolumeCurrent { get; set; }

        public DateTime Expires { get; set; }

        /// <summary>A licence counted in volume units, by period (-1 is none) or absolute.</summary>
        public bool IsVolumeLicense()
        {
            return this.PeriodicVolumeTime != -1 || this.AbsoluteVolumeMax > 0;
        }

        /// <summary>A licence counted in features taken at once.</summary>
        public bool IsFeatureLicense()
        {
            return !this.IsVolumeLicense() && this.FeatureCountMax > 0;
        }

        /// <summary>A licence that only switches the system on, counted neither way.</summary>
        public bool IsSystemLicense()
        {
            return !this.IsVolumeLicense() && !this.IsFeatureLicense();
        }
    }
}
