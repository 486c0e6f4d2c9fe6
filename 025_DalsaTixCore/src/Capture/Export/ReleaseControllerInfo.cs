/*
 * Pairs a release controller with the data adapter it was opened with, and records in Opened
 * whether its release script is open; ReleaseControllerLoader sets Opened true on load and false
 * on unload.
 */
using DalsaTix.Export.AscReleaseLib;
using DalsaTix.Export.ReleaseAdapter;

namespace DalsaTix.Core.Capture.Export
{
    [System.CLSCompliant(false)]
    public class ReleaseControllerInfo
    {
        public ReleaseControllerInfo(ReleaseController controller,
                                     ReleaseDataAdapter data)
        {
            ReleaseController = controller;
            ReleaseDataAdapter = data;
        }

        [System.CLSCompliant(false)]
        public ReleaseController ReleaseController { get; private set; }
        public ReleaseDataAdapter ReleaseDataAdapter { get; private set; }

        public bool Opened { get; set; }
    }
}
