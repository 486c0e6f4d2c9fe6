namespace Galtarix.DORDALIX.DataModel.Common.Settings.Image
{




    public class ScanSettings
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField ScanColorMode { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField MaximizeQualityOverSpeedEnabled { get; set; }
        public bool IgnoreBackgroundColorEnabled { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField ScanDpi { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField DeskewEnabled { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField AutoCropEnabled { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField BlankPageRemovalEnabled { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField AutoOrientationEnabled { get; set; }
        public bool DuplexEnabled { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField PaperSize { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField FeederSource { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField PageOrientation { get; set; }
    }

}
