/*
 * Plain data classes with public get/set properties and no logic, carrying the requests and
 * responses for destination administration and the group, role, user and permission records they
 * refer to. A destination is edited through a create or update request that bundles the
 * destination record with its scan settings, export settings, custom icon, field list and the
 * groups and profiles tied to it. The info response returns the same parts plus the groups,
 * profiles and destination types that can be chosen. Every list and object property starts as
 * null, so code reading one must handle null.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Security
{
    /// <summary>
    /// Sends a destination type and the full field list, with one field also singled out as
    /// CurrentField; AdminDestinationConfigResponse answers with a field list and three Allow
    /// flags.
    /// </summary>
    public class AdminDestinationConfigRequest
    {
        public AdminDestinationType DestinationType { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField CurrentField { get; set; }
    }

    /// <summary>
    /// The same three Allow flags also appear on AdminDestinationInfoResponse, and
    /// AllowSetupCredentials also appears on AdminDestinationType; these are separate properties,
    /// so nothing here keeps their values in step.
    /// </summary>
    public class AdminDestinationConfigResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public bool AllowCustomExportSettings { get; set; }
        public bool AllowEVRSExportSettings { get; set; }
        public bool AllowSetupCredentials { get; set; }
    }

    /// <summary>
    /// Has the same seven properties, by name and type, as AdminDestinationUpdateRequest, only in a
    /// different order.
    /// </summary>
    public class AdminDestinationCreateRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination AdminObject { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSettings { get; set; }
        /// <summary>
        /// AdminDestination has its own CustomIcon property, so one request can hold an icon in two
        /// places.
        /// </summary>
        public string CustomIcon { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AssociatedGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminProfile> AssociatedProfiles { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
    }

    /// <summary>
    /// Profiles and groups each come as an Available list and an Associated list, and the
    /// destination types are listed as well, so one response carries both the current choices and
    /// the options to pick from.
    /// </summary>
    public class AdminDestinationInfoResponse
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminDestinationType> DestinationTypes { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminProfile> AvailableProfiles { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminProfile> AssociatedProfiles { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AvailableGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AssociatedGroups { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSettings { get; set; }
        public string CustomIcon { get; set; }
        public bool AllowCustomExportSettings { get; set; }
        public bool AllowEVRSExportSettings { get; set; }
        public bool AllowSetupCredentials { get; set; }
    }

    /// <summary>
    /// AdminDestination.DestinationType is a plain string, not a reference to this class, so the
    /// two are linked only by matching text.
    /// </summary>
    public class AdminDestinationType
    {
        public string Name { get; set; }
        public string UniqueName { get; set; }
        public bool AllowSetupCredentials { get; set; }
    }

    public class AdminDestinationUpdateRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination AdminObject { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSettings { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public string CustomIcon { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AssociatedGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminProfile> AssociatedProfiles { get; set; }
    }

    public class AdminGroup
    {
        public string Identity { get; set; }
        public string Name { get; set; }
    }

    public class AdminRole
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Holds three separate identifiers, UserID, EmailAddress and Identity, besides Name; nothing
    /// in this class ties them together.
    /// </summary>
    public class AdminUser
    {
        public string UserID { get; set; }
        public string EmailAddress { get; set; }
        public string Identity { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Unlike AdminRole and AdminGroup, whose identifiers are strings, this ID is a Guid, so it
    /// can't be null.
    /// </summary>
    public class AdminPermission
    {
        public global::System.Guid ID { get; set; }
        public string DisplayName { get; set; }
        public string Name { get; set; }
    }
}
