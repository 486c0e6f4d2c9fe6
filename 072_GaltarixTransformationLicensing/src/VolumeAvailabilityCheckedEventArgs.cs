using System;

namespace Galtarix.Transformation.Licensing
{
    /// <summary>
    /// One instance is shared by all VolumeAvailabilityChecked handlers for a single
    /// IsVolumeAvailable call. Cancel starts false. VolumeId is a long, so every int id fits.
    /// </summary>
    public class VolumeAvailabilityCheckedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="volumeId">Volume ID to check.</param>
        public VolumeAvailabilityCheckedEventArgs(long volumeId)
        {
            Cancel = false;
            VolumeId = volumeId;
        }

        /// <summary>
        /// Cancellation flag. When set to true in an event handler, cancels a license request.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Identifier for the license volume that was requested.
        /// </summary>
        public long VolumeId { get; }
    }
}
