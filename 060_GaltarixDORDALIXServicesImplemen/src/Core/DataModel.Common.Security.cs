namespace Galtarix.DORDALIX.DataModel.Common.Security
{
    public class DestinationFieldValue
    {
    }

    public class DeviceSession
    {
    }


    public class HttpAcceptLanguage
    {
    }

    public interface IAuthenticationToken
    {
    }

    public class SearchListEntry
    {
    }

    public class TaldeRoDestination
    {
    }

    public class TaldeRoScanActivityDestination
    {
    }

    public class UserSession
    {
    }

    public class UserSessionOptionsXml
    {
    }

    public class UserInfo
    {
    }

    public class AzureEnvironment
    {
    }

    public class DordalixPermissions
    {
    }

    public class DordalixRestErrorCodes
    {
    }

    public interface IAuthenticator
    {
    }

    public interface IDordalixLicenseManager
    {
    }

    public class IntegratedWindowsAuthenticationListener
    {
    }

    public class ResourceCultures
    {
    }

    public class SafeThreadCultureSwitch
    {
    }

    public class UserSessionHelper
    {
    }
}
