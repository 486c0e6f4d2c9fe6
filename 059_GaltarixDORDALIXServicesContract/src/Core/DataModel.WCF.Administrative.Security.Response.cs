namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Response
{
    public class AdminGroupResponse
    {
        public global::DummyNs.D__AdminGroupResponse__Group Group { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminObjectListResponse<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminUser> UsersInGroup { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AssociatedDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AvailableDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AvailableShortcuts { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole> AssociatedThinClientPermissions { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole> AvailableThinClientPermissions { get; set; }
    }

    public class AdminRoleInfoResponse
    {
        public global::DummyNs.D__AdminRoleInfoResponse__AdminObject AdminObject { get; set; }
        public global::DummyNs.D__AdminRoleInfoResponse__AssociatedUsers AssociatedUsers { get; set; }
        public global::DummyNs.D__AdminRoleInfoResponse__AvailableUsers AvailableUsers { get; set; }
        public global::DummyNs.D__AdminRoleInfoResponse__AssociatedGroups AssociatedGroups { get; set; }
        public global::DummyNs.D__AdminRoleInfoResponse__AvailableGroups AvailableGroups { get; set; }
        public global::DummyNs.D__AdminRoleInfoResponse__AssociatedActivities AssociatedActivities { get; set; }
        public global::DummyNs.D__AdminRoleInfoResponse__AvailableActivities AvailableActivities { get; set; }
    }

    public class AdminSearchUserResponse
    {
        public global::DummyNs.D__AdminSearchUserResponse__SearchUserResults SearchUserResults { get; set; }
    }

    public class AdminUserResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole> AssociatedThinClientPermissions { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminRole> AvailableThinClientPermissions { get; set; }
        public global::DummyNs.D__AdminUserResponse__User User { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminObjectListResponse<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> MemberOfGroups { get; set; }
    }
}
