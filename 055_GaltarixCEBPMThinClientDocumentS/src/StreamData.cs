using System;
using System.IO;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Internal.
    /// Object for storing stream and flag of increment volume
    /// </summary>
    public class StreamData
    {
        /// <summary>
        /// Image volume is decremented by default unless the caller clears the flag.
        /// </summary>
        public StreamData()
        {
            this.DecrementImageVolumeForPages = true;
        }

        /// <summary>
        /// Flag used for getting decrement of image volume in license report
        /// </summary>
        public bool DecrementImageVolumeForPages { get; set; }
        /// <summary>
        /// Data input stream
        /// </summary>
        public Stream Stream { get; set; }
    }
}
