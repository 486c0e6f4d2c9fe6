namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Request
{
    public class AdminGroupRequest
    {
        public global::DummyNs.D__AdminGroupRequest__Group Group { get; set; }
    }

    public class AdminGroupUpdateRequest
    {
        public global::DummyNs.D__AdminGroupUpdateRequest__AssociatedPermissions AssociatedPermissions { get; set; }
        public global::DummyNs.D__AdminGroupUpdateRequest__AdminObject AdminObject { get; set; }
        public global::DummyNs.D__AdminGroupUpdateRequest__AssociatedDestinations AssociatedDestinations { get; set; }
        public global::DummyNs.D__AdminGroupUpdateRequest__AssociatedShortcuts AssociatedShortcuts { get; set; }
    }

    public class AdminRoleUpdateRequest
    {
        public global::DummyNs.D__AdminRoleUpdateRequest__AdminObject AdminObject { get; set; }
        public global::DummyNs.D__AdminRoleUpdateRequest__AssociatedGroups AssociatedGroups { get; set; }
        public global::DummyNs.D__AdminRoleUpdateRequest__AssociatedUsers AssociatedUsers { get; set; }
        public global::DummyNs.D__AdminRoleUpdateRequest__AssociatedPermissions AssociatedPermissions { get; set; }
    }

    public class AdminSearchUserRequest
    {
        public string PartialUserID { get; set; }
    }

    public class AdminUserRequest
    {
        public global::DummyNs.D__AdminUserRequest__User User { get; set; }
    }

    public class AdminUserUpdateRequest
    {
        public global::DummyNs.D__AdminUserUpdateRequest__AssociatedPermissions AssociatedPermissions { get; set; }
        public global::DummyNs.D__AdminUserUpdateRequest__AdminObject AdminObject { get; set; }
    }
}
