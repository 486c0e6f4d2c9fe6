/*
 * Public static facade over the internal RecognizingInfo singleton; every call goes through
 * GetInstance, so the first call to any member triggers loading the defaults. Initialize(provider)
 * also installs the provider in LicenseProvider.Instance, so volume checks and recognizing info
 * then use the same provider.
 */
using System;

namespace Galtarix.Transformation.Licensing
{
    public class RecognizingInfoProvider
    {
        public override string ToString()
        {
            // Throws for any implicit string conversion; ToJson is the supported form.
            throw new NotSupportedException("ToString is no more supported, use ToJson instead.");
        }

        public static string ToJson()
        {
            return RecognizingInfo.GetInstance().ToJson();
        }

        /// <summary>
        /// Expects JSON in the form written by ToJson, for example passed on from another process.
        /// </summary>
        public static void Initialize(string value)
        {
            RecognizingInfo.GetInstance().Initialize(value);
        }

        public static void Initialize(ILicenseProvider provider)
        {
            // Installed first and unconditionally, even if the next call returns early because the
            // provider's public key token does not validate.
            LicenseProvider.Instance.WrappedLicenseProvider = provider;
            RecognizingInfo.GetInstance().Initialize(provider);
        }

        public static bool IsFineReaderLicensed()
        {
            return RecognizingInfo.GetInstance().IsFineReaderLicensed();
        }

        public static bool IsInDesignMode()
        {
            return RecognizingInfo.GetInstance().IsInDesignMode();
        }

        public static string GetSerialNumber()
        {
            return RecognizingInfo.GetInstance().GetSerialNumber();
        }

        public static string GetProductCode()
        {
            return RecognizingInfo.GetInstance().GetProductCode();
        }

        public static string GetMachineId()
        {
            return RecognizingInfo.GetInstance().GetMachineId();
        }

        public static string GetActivationCodeVersion()
        {
            return RecognizingInfo.GetInstance().GetActivationCodeVersion();
        }

        public static long GetYearlyA2iACheckReaderVolume()
        {
            return RecognizingInfo.GetInstance().GetYearlyA2iACheckReaderVolume();
        }
    }
}
