/*
 * Request bodies for creating, deleting and updating AdminSetting records; the update request also
 * carries two lists of field records for separate groups of settings.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.Request
{
    public class AdminSettingCreateRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminSetting AdminObject { get; set; }
    }

    /// <summary>
    /// Delete takes an IList while update takes a List, so a delete caller may pass any IList
    /// implementation.
    /// </summary>
    public class AdminSettingsDeleteRequest
    {
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminSetting> AdminObjects { get; set; }
    }

    public class AdminSettingsUpdateRequest
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminSetting> AdminObjects { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> GeneralSettings { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> RightFaxSettings { get; set; }
    }
}
