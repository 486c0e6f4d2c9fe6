namespace Galtarix.DORDALIX.DataModel.Helpers
{
    public class DestinationField
    {
        public bool IsDORDALIXFieldHideOnShortcut { get; set; }
        public global::DummyNs.D__DestinationField__SetHiddenAndVisibleFields SetHiddenAndVisibleFields(params object[] a) { return null; }
        public bool IsVisibleInThinClient { get; set; }
        public bool IsVisibleOnMfp { get; set; }
        public bool IsVisibleOnMobile { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Security.DestinationFieldValue Value { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.StringDataType DataType { get; set; }
        public string Name { get; set; }
        public global::DummyNs.D__DestinationField__IsManualEntryAllowed IsManualEntryAllowed { get; set; }
        public global::DummyNs.D__DestinationField__SuggestedValues SuggestedValues { get; set; }
        public string DisplayName { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsVisibleOnAdminConsole { get; set; }
        public global::DummyNs.D__DestinationField__DefaultValue DefaultValue { get; set; }
        public bool IsDynamic { get; set; }
    }

    public class DestinationFieldHelper
    {
    }

    public class DestinationFieldValueHelper
    {
    }

    public class DestinationHelper
    {
        public static global::DummyNs.D__DestinationHelper__ApplySettings ApplySettings(params object[] a) { return null; }
    }

    public class DestinationTypeHelper
    {
    }

    public class DeviceHelper
    {
    }

    public class GroupHelper
    {
    }

    public class NotificationHelper
    {
        public static global::DummyNs.D__NotificationHelper___galtarixInternalerror _galtarixInternalerror { get; set; }
    }

    public class PackageHelper
    {
    }

    public class ProfileHelper
    {
    }

    public class RoleHelper
    {
    }

    public class ShortcutHelper
    {
    }

    public class UserHelper
    {
    }

    public class PermissionConverter
    {
        public static global::DummyNs.D__PermissionConverter__Instance Instance { get; set; }
    }
}
