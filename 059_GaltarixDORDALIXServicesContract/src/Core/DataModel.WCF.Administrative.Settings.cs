/*
 * Settings data contracts with no logic: per-object export options with a matching set of
 * per-option flags, notification records with their info, list and update messages, and generic
 * named settings with their response. Most export options are AdminDestinationField objects, so
 * each carries its own value, default, suggestions and validity, while a few are plain bools or an
 * int. Info responses pair what can be chosen with what is already associated, and the list
 * response reports failure through ErrorCode and ErrorMessage.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings
{
    /// <summary>
    /// InheritFromDestination sits beside the individual options; nothing in this class makes the
    /// options depend on it, so its effect lies with the code that reads the object.
    /// </summary>
    public class AdminExportSetting
    {
        public bool InheritFromDestination { get; set; }
        public AdminDestinationField VrsAutoOrientationEnabled { get; set; }
        public AdminDestinationField VrsBlankPageRemovalEnabled { get; set; }
        public AdminDestinationField VrsCropEnabled { get; set; }
        public AdminDestinationField VrsDeskewEnabled { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField ConversionFileType { get; set; }
        public bool UserOverrideEnabled { get; set; }
        public bool PdfOcrEnabled { get; set; }
        /// <summary>
        /// JpegQuality is a plain int that reads 0 when never set, unlike the field-typed options,
        /// which read null; the four Vrs options are field objects even though their names end in
        /// Enabled.
        /// </summary>
        public int JpegQuality { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField PdfVersion { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField PdfOcrTextPlacement { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField PdfOcrAccuracy { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField PdfCompliance { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField PdfCompressionFormat { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField TiffCompressionMode { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField PdfOcrLanguage { get; set; }
        public bool TiffMultipage { get; set; }
    }

    /// <summary>
    /// Holds one bool, under the same name, for each of the 17 properties of AdminExportSetting,
    /// the four Vrs options included, so each option can be marked on its own.
    /// </summary>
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
        public global::Galtarix.DORDALIX.Queue.Notifications.NotificationType Reason { get; set; }
        public bool Enabled { get; set; }
        public string ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Shortcuts and form types each come as an Available list and an Associated list, and each
    /// reason type has its own Selected flag, so one response carries both the options and the
    /// current choice.
    /// </summary>
    public class AdminNotificationInfoResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminNotificationReasonType> ReasonTypes { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AvailableShortcuts { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminForm> AvailableFormTypes { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminNotification AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminForm> AssociatedFormTypes { get; set; }
    }

    /// <summary>
    /// Notifications and settings come back together; ErrorCode reads 0 and ErrorMessage null
    /// unless they are set.
    /// </summary>
    public class AdminNotificationListResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminNotification> AdminObjects { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminSetting> Settings { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// The selection travels inside each list entry as Selected, not as a separate chosen value.
    /// </summary>
    public class AdminNotificationReasonType
    {
        public string Name { get; set; }
        public bool Selected { get; set; }
    }

    /// <summary>
    /// Sends back the notification with only the two Associated lists, matching the pairs in
    /// AdminNotificationInfoResponse.
    /// </summary>
    public class AdminNotificationUpdateRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminNotification AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminForm> AssociatedFormTypes { get; set; }
    }

    /// <summary>
    /// Value is always a string, whatever the setting stands for; Namespace and Name are separate
    /// properties, so two settings may share a Name under different namespaces. The Upload
    /// properties group the title, body text, error text and file extension for uploaded values.
    /// </summary>
    public class AdminSetting
    {
        public string Value { get; set; }
        public bool IsObscured { get; set; }
        public string Namespace { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public bool IsAllowDownload { get; set; }
        public bool IsAllowUpload { get; set; }
        public bool IsKtaSupport { get; set; }
        public string UploadDialogBodyMessage { get; set; }
        public string UploadDialogTitle { get; set; }
        public string UploadErrorMessate { get; set; }
        public string UploadFileExtendtion { get; set; }
        public bool IsPreviewable { get; set; }
    }

    /// <summary>
    /// The two field lists differ in type, List and IList, while AdminSettingsUpdateRequest has a
    /// List for both, so copying the second list from a response into an update request needs a
    /// conversion.
    /// </summary>
    public class AdminSettingsResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> GeneralSettings { get; set; }
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> RightFaxSettings { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.AdminCustomizations Customizations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminSetting> SettingsList { get; set; }
    }
}
