using Galtarix.TransConf.Repository.Interface;
using Galtarix.TransConf.Repository.Interface.ServiceInterfaces;

namespace Galtarix.Transformation.Licensing.TaldeRo
{
    /// <summary>
    /// Provides the licenses for the TaldeRo repository.
    /// </summary>
    public class LicenseProvider : ILicenseProvider
    {
        /// <summary>
        /// The repository connector object.
        /// </summary>
        private readonly IRepositoryConnector _connector;

        /// <summary>
        /// The licensing repository object.
        /// </summary>
        private ILicensingService _licensingService;

        /// <summary>
        /// The license information object.
        /// </summary>
        private LicenseInfo _licenseInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseProvider"/> class.
        /// </summary>
        /// <param name="connector">The repository connector object.</param>
        public LicenseProvider(IRepositoryConnector connector)
        {
            // The connector is kept as given. It is asked for its connection state on each call,
            // so the answer can change between calls.
            this._connector = connector;
        }

        /// <summary>
        /// Gets the licensing service.
        /// </summary>
        /// <value>
        /// The licensing service.
        /// </value>
        private ILicensingService LicensingService
        {
            get
            {
                // The licensing service is fetched from the connector on first use and kept for
                // the life of this provider. It is only refetched if the connector returned null.
                return this._licensingService ?? (this._licensingService = this._connector.GetLicensingService());
            }
        }

        /// <summary>
        /// Gets the license information.
        /// </summary>
        /// <value>
        /// The license information.
        /// </value>
        private LicenseInfo LicenseInfo
        {
            get
            {
                // The licence information is read once and cached, so later changes in the
                // repository are not seen by this instance. The first read also creates the
                // licensing service.
                return this._licenseInfo ?? (this._licenseInfo = this.LicensingService.GetLicenseConnectionInfo());
            }
        }

        /// <summary>
        /// Gets the license provider type.
        /// </summary>
        public LicenseProviderType LicenseProviderType => LicenseProviderType.Sal;

        /// <summary>
        /// Nothing to initialize: the connection is asked for on each call.
        /// </summary>
        public bool Initialize(out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Gets the license data built from this provider.
        /// </summary>
        public LicenseData GetLicenseData(out string errorMessage)
        {
            return LicenseData.GetInitializedInstance(this, out errorMessage);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Checks for background exception.
        /// </summary>
        public void CheckForBackgroundException()
        {
            // it is not needed for repository solution.            
        }

        /// <summary>
        /// Checks the feature license.
        /// </summary>
        /// <param name="licenseId">The license identifier.</param>
        /// <returns>
        /// true if the license check is successful, false otherwise.
        /// </returns>
        public bool CheckFeatureLicense(int licenseId)
        {
            // A disconnected repository reports the feature as unlicensed, before any licensing
            // service or licence information is requested.
            if (!this._connector.IsConnected())
            {
                return false;
            }

            // Feature 13017 is not checked under its own identifier; it is checked as 13018, so
            // both identifiers give the same answer.
            if (licenseId == 13017)
            {
                licenseId = 13018;
            }

            return this.LicenseInfo.CheckFeatureLicense(licenseId);
        }

        /// <summary>
        /// Gets the machine ID.
        /// </summary>
        /// <returns>
        /// The machine ID.
        /// </returns>
        public string GetMachineId()
        {
            // The string getters return an empty string rather than null when the repository is
            // not connected.
            if (this._connector.IsConnected())
            {
                return this.LicenseInfo.MachineId;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the version of the activation coe.
        /// </summary>
        /// <returns>
        /// The version of the activation code.
        /// </returns>
        public string GetActivationCodeVersion()
        {
            if (this._connector.IsConnected())
            {
                return this.LicenseInfo.ActivationCodeVersion;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the maximum of the perodic volume.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>
        /// The maximum value for perodic volume.
        /// </returns>
        public long GetPeriodicVolumeMax(int id)
        {
            // While disconnected the volume figures are reported as zero.
            if (this._connector.IsConnected())
            {
                return this.LicenseInfo.GetPeriodicVolumeMax(id);
            }

            return 0;
        }

        /// <summary>
        /// Determines whether the license is for a evaluation system.
        /// </summary>
        /// <returns>
        /// true if the license is for evaluation mode; otherwise, false.
        /// </returns>
        public bool IsRealEvalSystem()
        {
            //in repositroy there is no different between eval license and demo license,
            //so we just return the IsEvaluationMode() method.
            return this.IsEvaluationMode();
        }

        /// <summary>
        /// Gets the perodic volume time.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>
        /// The perodic volume time.
        /// </returns>
        public long GetPeriodicVolumeTime(int id)
        {
            if (this._connector.IsConnected())
            {
                return this.LicenseInfo.GetPeriodicVolumeTime(id);
            }

            return 0;
        }

        /// <summary>
        /// Gets the product code.
        /// </summary>
        /// <returns>
        /// The product code.
        /// </returns>
        public string GetProductCode()
        {
            if (this._connector.IsConnected())
            {
                return this.LicenseInfo.ProductCode;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <returns>
        /// The serial number.
        /// </returns>
        public string GetSerialNumber()
        {
            if (this._connector.IsConnected())
            {
                return this.LicenseInfo.DisplayProductSerialNumber;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the volume.
        /// </summary>
        /// <param name="volumeId">The volume identifier.</param>
        /// <returns>
        /// The number of volumes the consumer may use.
        /// </returns>
        public long GetVolume(int volumeId)
        {
            if (this._connector.IsConnected())
            {
                // Remaining volume is asked of the licensing service on every call rather than
                // taken from the cached licence information. This keeps the count current as
                // volume is used.
                return this.LicensingService.CheckVolumeAvailability(volumeId).VolumeRemaining;
            }

            return 0;
        }

        /// <summary>
        /// Determines whether this license provider is for a evaluation system.
        /// </summary>
        /// <returns>
        /// true if this instance is for a evaluation mode; otherwise, false.
        /// </returns>
        public bool IsEvaluationMode()
        {
            // The connection is tested first, so the licence information is never loaded while
            // disconnected.
            return this._connector.IsConnected() && this.LicenseInfo.IsEvaluationMode;
        }

        /// <summary>
        /// Uses the volume.
        /// </summary>
        /// <param name="volumeId">The volume identifier.</param>
        /// <param name="useVolume">The use volume.</param>
        /// <returns>
        /// The number of volumes the client may still user.
        /// </returns>
        public long UseVolumeLicense(int volumeId, long useVolume)
        {
            // Volume is decremented without checking the connection first. The returned value is
            // the volume remaining after this use.
            return this.LicensingService.DecrementVolume(volumeId, useVolume).VolumeRemaining;
        }

        public bool VolumeLicenseExists(int volumeId)
        {
            // A volume licence only exists while connected. The connection check runs before the
            // cached licence information is read.
            return this._connector.IsConnected() && this.LicenseInfo.VolumeLicenseExists(volumeId);
        }
    }
}
