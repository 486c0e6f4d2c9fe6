/*
 * Response data-transfer types for the administrative security operations on groups, roles and
 * users. Most of them pair an Associated list with an Available list of the same element type.
 * Group members and a user's groups use the AdminObjectListResponse wrapper instead of a plain
 * List.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Response
{
    public class AdminGroupResponse
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup Group { get; set; }
        /// <summary>
        /// Unlike the other members, this is an AdminObjectListResponse of AdminUser and not a
        /// plain list.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminObjectListResponse<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminUser> UsersInGroup { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AssociatedDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AvailableDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AvailableShortcuts { get; set; }
        /// <summary>
        /// The thin client permissions are typed as AdminRole and not as AdminPermission.
        /// </summary>
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole> AssociatedThinClientPermissions { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole> AvailableThinClientPermissions { get; set; }
    }

    public class AdminRoleInfoResponse
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminUser> AssociatedUsers { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminUser> AvailableUsers { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AssociatedGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AvailableGroups { get; set; }
        /// <summary>
        /// The role's activities are typed as AdminPermission.
        /// </summary>
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminPermission> AssociatedActivities { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminPermission> AvailableActivities { get; set; }
    }

    public class AdminSearchUserResponse
    {
        /// <summary>
        /// The matches for the partial user ID sent in AdminSearchUserRequest.
        /// </summary>
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminUser> SearchUserResults { get; set; }
    }

    public class AdminUserResponse
    {
        /// <summary>
        /// The thin client permissions are typed as AdminRole here as well, as in
        /// AdminGroupResponse.
        /// </summary>
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole> AssociatedThinClientPermissions { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole> AvailableThinClientPermissions { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminUser User { get; set; }
        /// <summary>
        /// Like UsersInGroup in AdminGroupResponse, this uses the AdminObjectListResponse wrapper.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminObjectListResponse<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> MemberOfGroups { get; set; }
    }
}
