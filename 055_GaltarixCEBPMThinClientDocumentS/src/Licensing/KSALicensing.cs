namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    using System;
    using Logging;
    using SAL.Client;

    /// <summary>
    /// This class implements IGaltarixLicensing for a SAL License Server
    /// </summary>
    internal class KSALicensing : IGaltarixLicensing
    {
        /// <summary>
        /// License type id passed to the SAL server for imaging volume.
        /// </summary>
        public const int LIC_TYPE_TA_IMAGING_VOLUME = 106;

        private Logger _logger;

        public KSALicensing()
        {
            _logger = Logger.GetInstance();
        }

        public AvailableVolume DecrementPageVolume(long units)
        {
            if (_logger.IsDebug())
            {
                _logger.LogDebug("SAL Decrementing Page Volume by " + units);
            }
            return this.InternalDecrementPageVolume(units);
        }

        public AvailableVolume CheckAvailableVolume()
        {
            if (_logger.IsDebug())
            {
                _logger.LogDebug("SAL Checking Available Volume");
            }
            // A decrement of zero units is used to read the current volumes without consuming any.
            return this.InternalDecrementPageVolume(0);
        }

        private AvailableVolume InternalDecrementPageVolume(long units)
        {
            // Opens a fresh stateless connection for each call and disposes it afterwards.
            using (SALicClientConnection salClient = new SALicClientConnection())
            {
                SALicClientOptions initOptions = new SALicClientOptions
                {
                    DebugName = "ThinClient",
                    Stateless = true
                };

                salClient.Init(initOptions);

                if (_logger.IsDebug())
                {
                    _logger.LogDebug("SAL Recently connected to license server? " + salClient.IsConnected);
                    _logger.LogDebug("SAL License Server Name: " + salClient.Server.Name);
                    _logger.LogDebug("SAL License Server Port: " + salClient.Server.PortNumber);
                    _logger.LogDebug("SAL License Server IsEnterprise: " + salClient.Server.Enterprise);
                    _logger.LogDebug("SAL License Expiration Warning: " + salClient.GetExpireSoonWarning());
                }

                // Must start at zero on the first call of a rollover sequence; it is passed by ref
                // and updated by the server.
                int reserveLicUsedCount = 0;
                long remainingPrimaryVolumeCount;
                long remainingReserveVolumeCount;
                int reserveLicId;

                try
                {
                    // Decrement the VF licenses, giving a license rollover to the reserve. 
                    // reserveLicUsedCount is intended to be used as follows:  The first time UseVolumeLicenseWithRollover2 is called
                    // for a number of desired VF units, reserveLicUsedCount is expected to be zero to indicate that no reserve units were
                    // used.  Following that, this number will always increase.  Therefore it is suggested that any decrement made to 
                    // keep track of license volume units in the license repository take into account the change in the value of 
                    // reserveLicUsedCount between calls to UseVolumeLicenseWithRollover2.  Using this approach, if all license units are 
                    // exhausted during a call to UseVolumeLicenseWithRollover2, no decrement will be needed to keep track of license 
                    // volume in the repository.
                    remainingPrimaryVolumeCount = salClient.UseVolumeLicenseWithRollover2(LIC_TYPE_TA_IMAGING_VOLUME, units,
                        out reserveLicId, out remainingReserveVolumeCount, ref reserveLicUsedCount);

                    if (_logger.IsDebug())
                    {
                        _logger.LogDebug("SAL Licensing Remaining Primary Units: " + remainingPrimaryVolumeCount);
                        _logger.LogDebug("SAL Licensing Reserve ID: " + reserveLicId);
                        _logger.LogDebug("SAL Licensing Remaining Reserve Units: " + remainingReserveVolumeCount);
                    }
                }
                catch (Exception e)
                {
                    // Logs and rethrows, so callers still see the original exception and stack.
                    _logger.LogError(e.Message, e);
                    throw;
                }

                return new AvailableVolume(remainingPrimaryVolumeCount, remainingReserveVolumeCount);
            }
        }
    }
}
