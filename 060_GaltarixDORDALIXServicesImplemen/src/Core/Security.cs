namespace Galtarix.DORDALIX.Security
{
    public class ThinClientPermission
    {
    }

    public class DordalixSession
    {
        public enum ModuleName
        {
            Interactive,
            ThinClient,
            LocalClient,
        }
    }

    public class LicenseProcessor
    {
    }

    public class SecurityFactory
    {
    }
}
