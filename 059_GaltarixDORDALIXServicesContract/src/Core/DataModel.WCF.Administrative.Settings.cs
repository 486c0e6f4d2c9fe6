namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings
{
    public class AdminExportSetting
    {
        public global::DummyNs.D__AdminExportSetting__ConversionFileType ConversionFileType { get; set; }
        public bool UserOverrideEnabled { get; set; }
        public global::DummyNs.D__AdminExportSetting__PdfOcrEnabled PdfOcrEnabled { get; set; }
        public global::DummyNs.D__AdminExportSetting__JpegQuality JpegQuality { get; set; }
        public global::DummyNs.D__AdminExportSetting__PdfVersion PdfVersion { get; set; }
        public global::DummyNs.D__AdminExportSetting__PdfOcrTextPlacement PdfOcrTextPlacement { get; set; }
        public global::DummyNs.D__AdminExportSetting__PdfOcrAccuracy PdfOcrAccuracy { get; set; }
        public global::DummyNs.D__AdminExportSetting__PdfCompliance PdfCompliance { get; set; }
        public global::DummyNs.D__AdminExportSetting__PdfCompressionFormat PdfCompressionFormat { get; set; }
        public global::DummyNs.D__AdminExportSetting__TiffCompressionMode TiffCompressionMode { get; set; }
        public global::DummyNs.D__AdminExportSetting__PdfOcrLanguage PdfOcrLanguage { get; set; }
        public global::DummyNs.D__AdminExportSetting__TiffMultipage TiffMultipage { get; set; }
    }

    public class AdminExportSettingFlags
    {
        public bool PdfCompressionFormat { get; set; }
        public bool PdfOcrAccuracy { get; set; }
        public bool PdfOcrEnabled { get; set; }
        public bool PdfOcrLanguage { get; set; }
        public bool PdfOcrTextPlacement { get; set; }
        public bool PdfVersion { get; set; }
        public bool TiffCompressionMode { get; set; }
        public bool TiffMultipage { get; set; }
        public bool UserOverrideEnabled { get; set; }
        public bool ConversionFileType { get; set; }
        public bool InheritFromDestination { get; set; }
        public bool JpegQuality { get; set; }
        public bool PdfCompliance { get; set; }
        public bool VrsAutoOrientationEnabled { get; set; }
        public bool VrsBlankPageRemovalEnabled { get; set; }
        public bool VrsCropEnabled { get; set; }
        public bool VrsDeskewEnabled { get; set; }
    }

    public class AdminNotification
    {
    }

    public class AdminNotificationInfoResponse
    {
        public global::DummyNs.D__AdminNotificationInfoResponse__ReasonTypes ReasonTypes { get; set; }
        public global::DummyNs.D__AdminNotificationInfoResponse__AvailableShortcuts AvailableShortcuts { get; set; }
        public global::DummyNs.D__AdminNotificationInfoResponse__AvailableFormTypes AvailableFormTypes { get; set; }
        public global::DummyNs.D__AdminNotificationInfoResponse__AdminObject AdminObject { get; set; }
        public global::DummyNs.D__AdminNotificationInfoResponse__AssociatedShortcuts AssociatedShortcuts { get; set; }
        public global::DummyNs.D__AdminNotificationInfoResponse__AssociatedFormTypes AssociatedFormTypes { get; set; }
    }

    public class AdminNotificationListResponse
    {
        public global::DummyNs.D__AdminNotificationListResponse__AdminObjects AdminObjects { get; set; }
        public global::DummyNs.D__AdminNotificationListResponse__Settings Settings { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AdminNotificationReasonType
    {
    }

    public class AdminNotificationUpdateRequest
    {
        public global::DummyNs.D__AdminNotificationUpdateRequest__AdminObject AdminObject { get; set; }
        public global::DummyNs.D__AdminNotificationUpdateRequest__AssociatedShortcuts AssociatedShortcuts { get; set; }
        public global::DummyNs.D__AdminNotificationUpdateRequest__AssociatedFormTypes AssociatedFormTypes { get; set; }
    }

    public class AdminSetting
    {
        public string Value { get; set; }
        public global::DummyNs.D__AdminSetting__IsObscured IsObscured { get; set; }
        public string Namespace { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public global::DummyNs.D__AdminSetting__IsAllowDownload IsAllowDownload { get; set; }
        public global::DummyNs.D__AdminSetting__IsAllowUpload IsAllowUpload { get; set; }
        public global::DummyNs.D__AdminSetting__IsKtaSupport IsKtaSupport { get; set; }
        public global::DummyNs.D__AdminSetting__UploadDialogBodyMessage UploadDialogBodyMessage { get; set; }
        public global::DummyNs.D__AdminSetting__UploadDialogTitle UploadDialogTitle { get; set; }
        public global::DummyNs.D__AdminSetting__UploadErrorMessate UploadErrorMessate { get; set; }
        public global::DummyNs.D__AdminSetting__UploadFileExtendtion UploadFileExtendtion { get; set; }
        public global::DummyNs.D__AdminSetting__IsPreviewable IsPreviewable { get; set; }
    }

    public class AdminSettingsResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> GeneralSettings { get; set; }
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> RightFaxSettings { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.AdminCustomizations Customizations { get; set; }
        public global::DummyNs.D__AdminSettingsResponse__SettingsList SettingsList { get; set; }
    }
}
