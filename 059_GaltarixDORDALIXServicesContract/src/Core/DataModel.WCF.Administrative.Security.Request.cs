/*
 * Request data-transfer types for the administrative security operations on groups, roles and
 * users. They are plain auto-properties with no behaviour.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Request
{
    public class AdminGroupRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup Group { get; set; }
    }

    /// <summary>
    /// Carries the group in AdminObject together with the permissions, destinations and shortcuts
    /// listed with it.
    /// </summary>
    public class AdminGroupUpdateRequest
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminPermission> AssociatedPermissions { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AssociatedDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
    }

    /// <summary>
    /// Carries the role in AdminObject together with the groups, users and permissions listed with
    /// it.
    /// </summary>
    public class AdminRoleUpdateRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AssociatedGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminUser> AssociatedUsers { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminPermission> AssociatedPermissions { get; set; }
    }

    public class AdminSearchUserRequest
    {
        /// <summary>
        /// The only input is a partial user ID string.
        /// </summary>
        public string PartialUserID { get; set; }
    }

    public class AdminUserRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminUser User { get; set; }
    }

    /// <summary>
    /// Carries the user in AdminObject together with the permissions listed with it.
    /// </summary>
    public class AdminUserUpdateRequest
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminPermission> AssociatedPermissions { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminUser AdminObject { get; set; }
    }
}
