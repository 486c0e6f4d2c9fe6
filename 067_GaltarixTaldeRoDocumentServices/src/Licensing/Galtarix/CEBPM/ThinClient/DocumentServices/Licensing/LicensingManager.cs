using System;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    /// <summary>
    /// Responsible for loading licensing
    /// </summary>
    internal class LicensingManager
    {
        /// <summary>
        /// Stays false until SetupUpgradeSupport succeeds, so a failed setup is tried again on the
        /// next initialization.
        /// </summary>
        private static bool _isUpgradeTimeStampInitialized = false;

        /// <summary>
        /// Lazy singleton instance holder
        /// </summary>
        private static Lazy<LicensingManager> _Initiation = new Lazy<LicensingManager>(() =>
        {
            var instance = new LicensingManager(new KSALicensing());
            instance.Initialize();
            return instance;
        });

        private readonly IGaltarixLicensing _licImpl;

        static LicensingManager()
        {
        }

        /// <summary>
        /// Swaps in a new lazy holder. An Instance that has already been read is not affected, only
        /// later reads.
        /// </summary>
        internal static void OverrideLicensingImplementation(IGaltarixLicensing implementation)
        {
            _Initiation = new Lazy<LicensingManager>(() =>
            {
                var instance = new LicensingManager(implementation);
                instance.Initialize();
                return instance;
            });
        }

        /// <summary>
        /// Return singleton 
        /// </summary>
        public static LicensingManager Instance
        {
            get { return _Initiation.Value; }
        }

        /// <summary>
        /// Check available page volume, if exceeded, throw and error.
        /// </summary>
        public void CheckAvailablePageVolume()
        {
            var info = _licImpl.CheckAvailableVolume();

            // Only an exhausted reserve license blocks. When the primary volume reaches zero it
            // falls through to reserve.
            if (info.LicenseType == "reserve" && (info.UnitsRemaining == 0))
            {
                LogTool.LogInfo("License volume exhausted. Throwing OutOfAllVolumeException.");

                throw new OutOfAllVolumeException();
            }
        }

        /// <summary>
        /// Gets the available page volume.
        /// </summary>
        /// <returns>Number of pages that are available.</returns>
        public AvailableVolume GetAvailablePageVolume()
        {
            var info = _licImpl.CheckAvailableVolume();

            return info;
        }


        /// <summary>
        /// This method decrements volume for provided page counts. Additionally it checks if primary
        /// volume is exhausted and issue warning notification.
        /// </summary>
        /// <param name="pageCount"></param>
        public bool DecrementPageVolumeWithWarning(int pageCount)
        {
            var info = DecrementPageVolume(_licImpl, pageCount);

            if (info.LicenseType == "reserve")
            {
                // primary volume is exhausted, reserve will be used during current session
                LogTool.LogInfo("Primary license volume exhausted after using volume.  Issuing warning.");

                return true;
                
            }

            return false;
        }

        /// <summary>
        /// This method decrements volume for provided page counts
        /// </summary>
        /// <param name="pageCount"></param>
        public AvailableVolume DecrementPageVolume(int pageCount, bool throwError = true)
        {
            AvailableVolume info = null;

            try
            {
                info = DecrementPageVolume(_licImpl, pageCount);
            }
            catch (Exception ex)
            {
                LogTool.LogError("DecrementPageVolume exception: {0}", ex.Message);

                if (throwError)
                {
                    ExceptionHandler.HandleGenericException(ex, DSErrorCode.Undefined);
                    throw;
                }
            }

            return info;
        }

        private LicensingManager(IGaltarixLicensing implementation)
        {
            _licImpl = implementation;
        }

        /// <summary>
        /// The entry token must be set before upgrade support is initialized.
        /// </summary>
        private void Initialize()
        {
            AppDomain.CurrentDomain.SetData("Galtarix.EntryPublicKeyToken", "d86c87abe4a71948");
            InitializeUpgradeTimeStamp();
        }

        private static AvailableVolume DecrementPageVolume(IGaltarixLicensing license, int pageCount)
        {
            LogTool.LogInfo("{0} page volume units decremented", pageCount);
            return license.DecrementPageVolume(pageCount);
        }


        /// <summary>
        ///   upgrade time stamp may need to be set after install
        /// </summary>
        private static void InitializeUpgradeTimeStamp()
        {
            if (!_isUpgradeTimeStampInitialized)
            {
                var licString = ConfigurationManager.GetInstance().GetDbConnectionString();
                _isUpgradeTimeStampInitialized = LicensingUpgradeHelper.SetupUpgradeSupport(licString);
            }
        }
    }
}
