namespace Galtarix.DORDALIX.DataModel.Helpers
{
    public class DestinationField
    {
    }

    public class DestinationFieldHelper
    {
    }

    public class DestinationFieldValueHelper
    {
    }

    public class DestinationHelper
    {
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
    }
}
