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
    /// check that needs one is refused.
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

        private static void Refuse(int count)
        {
            if (count > 0)
            {
                throw new DordalixLicenseException(NotLicensed);
            }
        }

        public void VerifyDeviceLicenses(int deviceCount)
        {
            Refuse(deviceCount);
        }

        public void VerifyMobileDeviceLicenses(int mobileDeviceCount)
        {
            Refuse(mobileDeviceCount);
        }

        public void VerifyThinClientLicenses(int thinClientCount)
        {
            Refuse(thinClientCount);
        }

        public void VerifyExplicitLicense(string deviceId)
        {
            if (!string.IsNullOrEmpty(deviceId))
            {
                throw new DordalixLicenseException(NotLicensed);
            }
        }

        public void Dispose()
        {
        }
    }
}
