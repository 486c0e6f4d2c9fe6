/*
 * ScanSettings groups the scan options, most carried as AdminDestinationField values;
 * IgnoreBackgroundColorEnabled and DuplexEnabled are plain booleans, so a property left unset
 * stays null or false.
 */
using Galtarix.DORDALIX.DataModel.WCF.Administrative;

namespace Galtarix.DORDALIX.DataModel.Common.Settings.Image
{




    public class ScanSettings
    {
        public AdminDestinationField ScanColorMode { get; set; }
        public AdminDestinationField MaximizeQualityOverSpeedEnabled { get; set; }
        public bool IgnoreBackgroundColorEnabled { get; set; }
        public AdminDestinationField ScanDpi { get; set; }
        public AdminDestinationField DeskewEnabled { get; set; }
        public AdminDestinationField AutoCropEnabled { get; set; }
        public AdminDestinationField BlankPageRemovalEnabled { get; set; }
        public AdminDestinationField AutoOrientationEnabled { get; set; }
        public bool DuplexEnabled { get; set; }
        public AdminDestinationField PaperSize { get; set; }
        public AdminDestinationField FeederSource { get; set; }
        public AdminDestinationField PageOrientation { get; set; }
    }

}
