// Stand-in for the licence server of the device services (not here): it grants no licence, so
// every verification is refused.
using System;

namespace Galtarix.DORDALIX.Licensing
{
    /// <summary>
    /// Raised when a licence does not allow what was asked.
    /// </summary>
    [Serializable]
    public class DordalixLicenseException : Exception
    {
        public DordalixLicenseException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The licences of the server: device, mobile, thin-client and explicit licences.
    /// </summary>
    public interface IDordalixLicenseManager : IDisposable
    {
        bool EvaluationEnablesConcurrentMobileLicensing { get; set; }
        bool IsConcurrentMobileLicensingEnabled { get; }
        bool HasLimitedUserLicense { get; }
        void VerifyDeviceLicenses(int deviceCount);
        void VerifyMobileDeviceLicenses(int mobileDeviceCount);
        void VerifyThinClientLicenses(int thinClientCount);
        void VerifyExplicitLicense(string deviceId);
    }

    public static class DordalixLicenseFactory
    {
        public static IDordalixLicenseManager GetLicenseManager()
        {
            return new LicenseServerManager();
        }
    }

    /// <summary>
    /// Stand-in for the licence server (not available here): it grants no licence, so every
    /// verification is refused, whatever count or device it is asked about.
    /// </summary>
    public sealed class LicenseServerManager : IDordalixLicenseManager
    {
        private const string NotLicensed = "No licence is available for this server.";

        public bool EvaluationEnablesConcurrentMobileLicensing { get; set; }

        public bool IsConcurrentMobileLicensingEnabled
        {
            get { return false; }
        }

        public bool HasLimitedUserLicense
        {
            get { return true; }
        }

        private static void Refuse()
        {
            throw new DordalixLicenseException(NotLicensed);
        }

        public void VerifyDeviceLicenses(int deviceCount)
        {
            Refuse();
        }

        public void VerifyMobileDeviceLicenses(int mobileDeviceCount)
        {
            Refuse();
        }

        public void VerifyThinClientLicenses(int thinClientCount)
        {
            Refuse();
        }

        public void VerifyExplicitLicense(string deviceId)
        {
            Refuse();
        }

        public void Dispose()
        {
        }
    }
}
