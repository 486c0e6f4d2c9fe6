/*
 * Frees the native processing object's memory from the global heap and clears the pointer to it.
 */
using System.Runtime.InteropServices;

namespace Galtarix.Cascade.TableExtraction
{
    public partial class Processing
    {
        /// <summary>
        /// Frees the native processing object.
        /// </summary>
        private unsafe void bks()
        {
            if (_processing != null)
            {
                Marshal.FreeHGlobal((System.IntPtr)_processing);
                // A second call then does nothing rather than freeing the same block twice.
                _processing = null;
            }
        }
    }
}
