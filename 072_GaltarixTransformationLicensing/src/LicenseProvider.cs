namespace Galtarix.Transformation.Licensing
{
    using System;

    /// <summary>
    /// Public interface to the <see cref="ILicenseProvider"/>. 
    /// </summary>
    public class LicenseProvider
    {
        /// <summary>
        /// This handler will be called every time a license availability request is made, i.e. each time <see cref="IsVolumeAvailable"/>
        /// is called. This event handler allows to cancel the request. Cancelling a request leads to the associated 
        /// function call to fail. For example: Any recognition call could lead to a <see cref="LicenseError.ImageLic"/> error.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments. <see cref="VolumeAvailabilityCheckedEventArgs"/>.</param>
        public delegate void VolumeAvailabilityCheckedEventHandler(object sender, VolumeAvailabilityCheckedEventArgs e);

        private static LicenseProvider _instance;
        private ILicenseProvider _licenseProvider;

        /// <summary>
        /// Singleton instance, access method to this class.
        /// </summary>
        public static LicenseProvider Instance
        {
            get
            {
                return _instance ?? (_instance = new LicenseProvider());
            }
        }

        /// <summary>
        /// Event which is triggered when the license availability is checked.
        /// </summary>
        public event VolumeAvailabilityCheckedEventHandler VolumeAvailabilityChecked;

        /// <summary>
        /// Throws InvalidOperationException until a provider is assigned, so every volume call
        /// below fails before that.
        /// </summary>
        internal ILicenseProvider WrappedLicenseProvider
        {
            get
            {
                if (_licenseProvider == null)
                {
                    throw new InvalidOperationException("License provider not set.");
                }
                return _licenseProvider;
            }
            set { _licenseProvider = value; }
        }

        /// <summary>
        /// Checks whether the a license volume is available including count > 0.
        /// </summary>
        /// <param name="volumeId">Volume ID, see remarks.</param>
        /// <returns>True, the volume is available and the count is greater than zero.</returns>
        public (bool fAvailable, bool fCancel) IsVolumeAvailable(int volumeId)
        {
            // Handlers run before the provider is queried. All handlers share one args object, so
            // the Cancel value left by the last handler decides the result. A cancelled check
            // skips GetVolume and returns (false, true).
            var eventHandlerArgs = new VolumeAvailabilityCheckedEventArgs(volumeId);
            OnVolumeAvailabilityChecked(eventHandlerArgs);
            bool fAvailable = false;
            if (!eventHandlerArgs.Cancel)
            {
                // Existence is not checked first, so availability rests only on GetVolume being
                // above zero.
                fAvailable = WrappedLicenseProvider.GetVolume(volumeId) > 0;
            }

            return (fAvailable, eventHandlerArgs.Cancel);
        }

        /// <summary>
        /// Charges the volume license, i.e. reduces the count.
        /// </summary>
        /// <param name="volumeId">Volume ID, see remarks.</param>
        /// <param name="useVolume">Amount to reduce the volume license by.</param>
        public void ChargeVolume(int volumeId, long useVolume)
        {
            // Charging does not raise VolumeAvailabilityChecked, so a cancelling handler does not
            // stop it. The remaining volume returned by the provider is discarded.
            WrappedLicenseProvider.UseVolumeLicense(volumeId, useVolume);
        }

        /// <summary>
        /// Check whether a particular license id exists in the system. 
        /// </summary>
        /// <param name="volumeId">VOlume license ID - see remarks.</param>
        /// <returns>True, if the license exists in the system.</returns>
        public bool VolumeLicenseExists(int volumeId)
        {
            return WrappedLicenseProvider.VolumeLicenseExists(volumeId);
        }

        private void OnVolumeAvailabilityChecked(VolumeAvailabilityCheckedEventArgs e)
        {
            VolumeAvailabilityChecked?.Invoke(this, e);
        }
    }
}
