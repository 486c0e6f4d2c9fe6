namespace Galtarix.DORDALIX.DataModel.Common.Settings.Scan
{
    public class DestinationOptionsXml
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool IsVisibleOnMFP { get; set; }
        public bool IsVisibleOnMobile { get; set; }
        public bool IsVisibleOnThinClient { get; set; }
        public global::DummyNs.D__DestinationOptionsXml__AdvancedPermissions AdvancedPermissions { get; set; }
        public bool UseAuthenticatedUserCredentials { get; set; }
        public global::DummyNs.D__DestinationOptionsXml__ScanSettings ScanSettings { get; set; }
        public global::DummyNs.D__DestinationOptionsXml__ExportSettings ExportSettings { get; set; }
        public string CustomIcon { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Helpers.DestinationField> Fields { get; set; }
    }

    public class ScanSettingHelper
    {
        public static global::DummyNs.D__ScanSettingHelper__UpdatePaperSizeRelatedSettings UpdatePaperSizeRelatedSettings(params object[] a) { return null; }
    }

    public class ScanSettingsXml
    {
        public bool MaximizeQualityOverSpeed { get; set; }
        public global::DummyNs.D__ScanSettingsXml__PageOrientation PageOrientation { get; set; }
        public global::DummyNs.D__ScanSettingsXml__PaperSize PaperSize { get; set; }
        public global::DummyNs.D__ScanSettingsXml__SaveOriginalImagesBeforeProcessing SaveOriginalImagesBeforeProcessing { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Settings.Image.ColorMode ScanColorMode { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Settings.Image.ImageDpi ScanDpi { get; set; }
        public global::DummyNs.D__ScanSettingsXml__ShortEdgeLength ShortEdgeLength { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Settings.Image.SideMode SideMode { get; set; }
        public global::DummyNs.D__ScanSettingsXml__AutoCrop AutoCrop { get; set; }
        public global::DummyNs.D__ScanSettingsXml__AutoOrientation AutoOrientation { get; set; }
        public global::DummyNs.D__ScanSettingsXml__BlankPageRemoval BlankPageRemoval { get; set; }
        public global::DummyNs.D__ScanSettingsXml__Deskew Deskew { get; set; }
        public string EVRSSettings { get; set; }
        public global::DummyNs.D__ScanSettingsXml__FeederSource FeederSource { get; set; }
        public global::DummyNs.D__ScanSettingsXml__InheritFromDestination InheritFromDestination { get; set; }
        public global::DummyNs.D__ScanSettingsXml__LongEdgeLength LongEdgeLength { get; set; }
        public bool ColorModeUserChangeable { get; set; }
        public bool ResolutionUserChangeable { get; set; }
        public bool SidesUserChangeable { get; set; }
        public bool PageSizeUserChangeable { get; set; }
    }

    public class ScanSettingsUserOverride
    {
        public global::DummyNs.D__ScanSettingsUserOverride__GetRuntimeFields GetRuntimeFields(params object[] a) { return null; }
        public global::DummyNs.D__ScanSettingsUserOverride__CacheFields CacheFields(params object[] a) { return null; }
        public global::System.Collections.Generic.ICollection<global::Galtarix.DORDALIX.DataModel.Helpers.DestinationField> UncacheFields(params object[] a) { return null; }
        public static global::DummyNs.D__ScanSettingsUserOverride__IsUserOverride IsUserOverride(params object[] a) { return null; }
        public global::System.Collections.Generic.ICollection<global::Galtarix.DORDALIX.DataModel.Helpers.DestinationField> ValidateOnSubmission(params object[] a) { return null; }
    }

    public class RESTfulScanSettingsHelper
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting Convert(params object[] a) { return null; }
    }

    public enum ScanPageErrorCodes
    {
        ScanSuccess,
    }
}
