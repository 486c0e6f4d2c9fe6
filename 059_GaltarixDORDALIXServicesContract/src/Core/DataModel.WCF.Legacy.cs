namespace Galtarix.DORDALIX.DataModel.WCF.Legacy
{
    public class AdminDestinationFieldConstraints
    {
    }

    public class JavaIndexField
    {
    }

    public class JavaScanSettings
    {
    }

    public class JavaShortcutDestination
    {
    }

    public class RESTfulShortcutDestination
    {
    }

    public class RESTfulStatusTypeItem
    {
    }
}
