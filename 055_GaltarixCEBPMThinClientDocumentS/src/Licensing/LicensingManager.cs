using System;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    /// <summary>
    /// Wraps a licensing implementation to check and consume page volume.
    /// </summary>
    internal class LicensingManager
    {
        private static readonly Logging.Logger Logger = Logging.Logger.GetInstance();

        /// <summary>
        /// Static, so upgrade support is set up once per app domain and retried only while setup
        /// reports failure.
        /// </summary>
        private static bool _isUpgradeTimeStampInitialized = false;

        private readonly IGaltarixLicensing _licImpl;

        public LicensingManager(IGaltarixLicensing implementation)
        {
            _licImpl = implementation;
        }

        public void Initialize()
        {
            //Ensure that the GaltarixLicensingEntry dll public key token is set so that assembly info can be determined
            AppDomain.CurrentDomain.SetData("Galtarix.EntryPublicKeyToken", "d86c87abe4a71948");

            // configure volume tracking across upgrades
            InitializeUpgradeTimeStamp();
        }

        public void CheckAvailablePageVolume()
        {
            AvailableVolume availableVolume = _licImpl.CheckAvailableVolume();
            // Only a reserve volume at exactly zero throws; a primary result never does.
            if (AvailableVolume.LIC_TYPE_RESERVE.Equals(availableVolume.LicenseType) && availableVolume.UnitsRemaining == 0)
            {
                if (Logger.IsInformation())
                {
                    Logger.LogInfo("License volume exhausted.  Throwing OutOfAllVolumeException.");
                }

                throw new OutOfAllVolumeException();
            }
        }

        public AvailableVolume GetAvailablePageVolume()
        {
            return _licImpl.CheckAvailableVolume();
        }

        /// <summary>
        /// Returns True if the PrimaryVolume has been exceed.  Otherwise False
        /// </summary>
        public bool DecrementPageVolumeWithWarning(int pageCount)
        {         
            // True means this decrement left the count on the reserve volume, so the primary is
            // spent.
            AvailableVolume availableVolume = DecrementPageVolume(this._licImpl, pageCount);
            if (AvailableVolume.LIC_TYPE_RESERVE.Equals(availableVolume.LicenseType))
            {
                if (Logger.IsInformation())
                {
                    Logger.LogInfo("Primary license volume exhausted after using volume.  Issuing warning.");
                }

                return true;
            }
            else
            {
                return false;
            }            
        }

        /// <summary>
        /// Rethrows errors only when throwError is set
        /// </summary>
        public AvailableVolume DecrementPageVolume(int pageCount, bool throwError = true)
        {
            // Returns null when the call fails and throwError is false.
            AvailableVolume availableVolume = null;
            try
            {
                availableVolume = DecrementPageVolume(this._licImpl, pageCount);
            }
            catch(Exception e)
            {
                Logger.LogError("DecrementPageVolume exception: " + e.Message);
                if (throwError)
                {
                    throw;
                }
            }
            return availableVolume;
        }

        /// <summary>
        /// Decrementing Reporting Volume while handling Single Page Limits - internal use only
        /// not multi-process safe
        /// </summary>
        private static AvailableVolume DecrementPageVolume(IGaltarixLicensing license, int pageCount)
        {
            if (Logger.IsInformation())
            {
                Logger.LogInfo(pageCount + " page volume units decremented");
            }

            return license.DecrementPageVolume(pageCount);
        }


        private void InitializeUpgradeTimeStamp()
        {
            if (!_isUpgradeTimeStampInitialized)
            {
                string dbConnString = ConfigurationManager.GetInstance().GetDbConnectionString();
                _isUpgradeTimeStampInitialized = LicensingUpgradeHelper.SetupUpgradeSupport(dbConnString);
            }
        }
    }
}
