using System;

namespace Galtarix.Transformation.Licensing
{
    /// <summary>
    /// The license provider interface is the lowest of the three interfaces. The <see cref="LicenseProvider"/> uses this
    /// interface and this interface only. As stated above, this interface is aimed at plugin developers, so we make it
    /// as easy as possible as long as the provider does not violate the interface contract. This splits the responsibility
    /// pretty much into 50-50, which should be good enough.
    /// </summary>
    public interface ILicenseProvider : IDisposable
    {
        /// <summary>
        /// Initialize the provider.
        /// </summary>
        /// <param name="errorMessage">Error message in case initialization fails.</param>
        /// <returns>True, if the instance was initialized successfully.</returns>
        bool Initialize(out string errorMessage);

        /// <summary>
        /// Checks whether a particular license volume exists.
        /// </summary>
        /// <param name="volumeId">Volume ID to check, see remarks.</param>
        /// <returns>True, if the license exists.</returns>
        bool VolumeLicenseExists(int volumeId);

        /// <summary>
        /// Retrieves the volume still available.
        /// </summary>
        /// <param name="volumeId">Volume ID to check, see remarks.</param>
        /// <returns>Volume still available.</returns>
        long GetVolume(int volumeId);

        /// <summary>
        /// Reduces a license volume.
        /// </summary>
        /// <param name="volumeId">Volume ID to check, see remarks.</param>
        /// <param name="useVolume">Amount the volume is reduced by.</param>
        /// <returns>Volume left.</returns>
        long UseVolumeLicense(int volumeId, long useVolume);

        /// <summary>
        /// Check license for a volume id, that is calculated by a constant volume value.
        /// The license exists, if id * volume == constant.
        /// </summary>
        /// <param name="licenseId">License ID to check.</param>
        /// <returns>True, if the license exists.</returns>
        bool CheckFeatureLicense(int licenseId);

        /// <summary>
        /// The unique serial number of the product or dongle. Notice an empty serial number will be returned if 
        /// no license exists.
        /// </summary>
        string GetSerialNumber();

        /// <summary>
        /// Returns the product code. Notice an empty product code will be returned if no license exists.
        /// </summary>
        string GetProductCode();

        /// <summary>
        /// Returns the machine ID to be used for the online activation.
        /// </summary>
        string GetMachineId();

        /// <summary>
        /// Get key layout of the activation code which used to activate the license when it is licensed.
        /// </summary>
        string GetActivationCodeVersion();

        /// <summary>
        /// Check if the license provider is running in evaluation mode.
        /// </summary>        
        /// <returns>True if the license provider runs in evaluation mode.</returns>
        bool IsEvaluationMode();

        /// <summary>
        /// Returns whether the License Provider is active for an application and sufficient data exists. In activated
        /// state a license request never fails.
        /// <remarks>
        /// The implementation is flexible in this respect. For example sales license provider would check whether
        /// a userkey exists and sufficiently large. A development license provider would return true directly. If the
        /// evaluation flag is set, it can be used to blow up each license, i.e. return the maximum available integer for
        /// all features and volume.
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        bool IsRealEvalSystem();

        /// <summary>
        /// Get periodic volume time of the specific Id.
        /// <remarks>
        /// Currently this method is used to find out license time for A2iA check reader, so
        /// other features should return no period.
        /// </remarks>
        /// </summary>
        /// <param name="id">License ID for feature.</param>
        /// <returns>if License is found, return time else no period.</returns>
        long GetPeriodicVolumeTime(int id);

        /// <summary>
        /// Get periodic volume max of the specific Id.
        /// Currently this method is used to find out license time for A2iA check reader, so
        /// other features should return 0.
        /// </summary>
        /// <param name="id">License ID for feature.</param>
        /// <returns>if License is found, return volume else 0.</returns>
        long GetPeriodicVolumeMax(int id);

        /// <summary>
        /// Retrieves the current license data structure. Amongst others, this
        /// structure contains the availability of licensed features.
        /// </summary>
        /// <param name="errorMessage">Error message in case the license data retrieval fails.</param>
        /// <returns>License data structure.</returns>
        LicenseData GetLicenseData(out string errorMessage);
        /// <summary>
        /// Retrieves the license provider type.
        /// </summary>
        LicenseProviderType LicenseProviderType { get;}
        /// <summary>
        /// Check the background exception of initial
        /// </summary>
        void CheckForBackgroundException();
    }
}
