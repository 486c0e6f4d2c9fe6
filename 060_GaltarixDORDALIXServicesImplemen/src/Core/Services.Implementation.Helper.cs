namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    public class DestinationXMLHelper
    {
    }

    public class DeviceReservedHelper
    {
    }

    public class RESTfulAdminIndexFieldHelper
    {
    }

    public class RESTfulDestinationHelper
    {
    }

    public class RESTfulGetJobHistoryLogsHelper
    {
    }

    public class RESTfulIndexFieldHelper
    {
    }

    public class RESTfulSearchListEntryHelper
    {
    }

    public class RESTfulShortcutDestinationHelper
    {
    }

    public class RESTfulShortcutHelper
    {
    }
}
